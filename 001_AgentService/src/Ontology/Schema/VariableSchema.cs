namespace AgentService.Ontology.Schema
{
	/// <summary>
	/// Schema of a variable: a term with a name and the type of the value it stands for.
	/// </summary>
	public class VariableSchema : TermSchema
	{
		public static new readonly string base_name = "Variable";
		public static readonly string name = "Name";
		public static readonly string value_type = "ValueType";

		public VariableSchema() : base(base_name) {}
	}
}
