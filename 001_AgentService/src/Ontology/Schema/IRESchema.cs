namespace AgentService.Ontology.Schema
{
	/// <summary>
	/// Schema of an identifying referential expression: a variable and the proposition it must
	/// satisfy.
	/// </summary>
	public class IRESchema : ContentElementSchema
	{
		public static readonly string variable = "Variable";
		public static readonly string proposition = "Proposition";

		public IRESchema(string typeName) : base(typeName) {}
	}
}
