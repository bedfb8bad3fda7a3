using AgentService.Ontology.Schema.Abstract;
using AgentService.Ontology.Validation;

namespace AgentService.Ontology.Schema
{
	/// <summary>Requires every element of an aggregate to fit one schema.</summary>
	public class TypedAggregateFacet : Facet
	{
		private ObjectSchema type;

		public TypedAggregateFacet(ObjectSchema itemsSchema)
		{
			type = itemsSchema;
		}

		/// <summary>
		/// Each element's schema, looked up by its type name, must be compatible with the given
		/// one. A variable is not yet bound, so it passes.
		/// </summary>
		public void Validate(AbsObject val, Ontology onto)
		{
			if (val is AbsVariable)
			{
				return;
			}
			if (!(val is AbsAggregate))
			{
				throw new ValidationException(val + " is not an AbsAggregate");
			}
			AbsAggregate agg = (AbsAggregate)val;
			for (int i = 0; i < agg.Size(); i++)
			{
				string elementType = agg.getElement(i).GetTypeName();
				ObjectSchema s = onto.GetSchema(elementType);
				if (s == null || !s.IsCompatibleWith(type))
				{
					throw new ValidationException("Element " + i + " of type " + elementType + " is not compatible with " + type.GetTypeName());
				}
			}
		}
	}
}
