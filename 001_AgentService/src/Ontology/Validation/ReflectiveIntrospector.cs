using System;
using System.Collections;
using System.Reflection;
using AgentService.Ontology.Schema;
using AgentService.Ontology.Schema.Abstract;

namespace AgentService.Ontology.Validation
{
	/// <summary>
	/// Externalises an object through reflection: each slot of the schema is read from the public
	/// property of that name ('-' written as '_', case ignored) and turned into its abstract form
	/// by the reference ontology. Slots without a property or with a null value stay empty. An
	/// aggregate schema takes each element of the object instead.
	/// </summary>
	public class ReflectiveIntrospector : Introspector
	{
		public AbsObject Externalise(Object obj, ObjectSchema schema, Type Class, Ontology referenceOnto)
		{
			try
			{
				AbsObject abs = schema.NewInstance();
				if (abs is AbsAggregate)
				{
					foreach (object element in (IEnumerable)obj)
						((AbsAggregate)abs).Add((AbsTerm)referenceOnto.FromObject(element));
					return abs;
				}
				foreach (string slot in schema.GetNames())
				{
					PropertyInfo p = Class.GetProperty(slot.Replace('-', '_'), BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
					object val = p != null ? p.GetValue(obj, null) : null;
					if (val != null)
					{
						AbsHelper.SetAttribute(abs, slot, referenceOnto.FromObject(val));
					}
				}
				return abs;
			}
			catch (Exception e)
			{
				throw new OntologyException("Unable to externalise an object of class " + Class + ": " + e.ToString());
			}
		}
	}
}
