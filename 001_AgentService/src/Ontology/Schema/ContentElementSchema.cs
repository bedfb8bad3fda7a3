namespace AgentService.Ontology.Schema
{
	/// <summary>
	/// Schema of what can be the content of a message; predicates and content lists build on it.
	/// </summary>
	public class ContentElementSchema : ObjectSchemaImpl
	{
		public static new readonly string base_name = "ContentElement";

		/// <summary>
		/// Must follow base_name, since static initializers run in textual order.
		/// </summary>
		private static new ContentElementSchema baseSchema = new ContentElementSchema();

		private ContentElementSchema() : base(base_name) {}

		public ContentElementSchema(string typeName) : base(typeName) {}

		public static new ObjectSchema GetBaseSchema()
		{
			return baseSchema;
		}

		public override bool DescendsFrom(ObjectSchema s)
		{
			return s != null && (s.Equals(GetBaseSchema()) || base.DescendsFrom(s));
		}
	}
}
