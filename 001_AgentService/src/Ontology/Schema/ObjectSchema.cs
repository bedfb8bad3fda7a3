using AgentService.Ontology.Schema.Abstract;

namespace AgentService.Ontology.Schema
{
	/// <summary>
	/// The schema of an ontology element: its type name, its slots with their schemas, optionality
	/// and facets, and the schemas it extends. ObjectSchemaImpl implements it.
	/// </summary>
	public abstract class ObjectSchema
	{
		public static readonly string base_name = "Object";

		/// <summary>
		/// Slot optionalities; unlimited is a cardinality maximum with no upper bound.
		/// </summary>
		public static readonly int mandatory = 0;
		public static readonly int optional = 1;
		public static readonly int unlimited = -1;

		/// <summary>
		/// The root schema that every schema descends from.
		/// </summary>
		public static ObjectSchema GetBaseSchema()
		{
			return ObjectSchemaImpl.baseSchema;
		}

		public abstract void Add(string name, ObjectSchema slotSchema, int optionality);
		public abstract void Add(string name, ObjectSchema slotSchema);
		public abstract void Add(string name, ObjectSchema elementsSchema, int cardMin, int cardMax);
		public abstract void Add(string name, ObjectSchema elementsSchema, int cardMin, int cardMax, string aggType);
		public abstract void AddSuperSchema(ObjectSchema superSchema);
		public abstract void AddFacet(string slotName, Facet f);
		public abstract string GetTypeName();
		public abstract string[] GetNames();
		public abstract ObjectSchema GetSchema(string name);
		public abstract bool ContainsSlot(string name);
		public abstract bool IsMandatory(string name);
		public abstract bool DescendsFrom(ObjectSchema s);
		public abstract bool IsCompatibleWith(ObjectSchema s);
		public abstract Facet[] GetFacets(string slotName);
		public abstract void Validate(AbsObject abs, Ontology onto);
		public abstract AbsObject NewInstance();
	}
}
