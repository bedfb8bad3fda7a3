namespace AgentService.Ontology.Schema.Abstract
{
	/// <summary>
	/// A term not yet bound to a value: it has a name and the type of the value it stands for.
	/// </summary>
	public class AbsVariable : AbsObjectImpl, AbsTerm
	{
		public AbsVariable() : base(VariableSchema.base_name) {}

		public void SetName(string name)
		{
			SetAttribute(VariableSchema.name, AbsPrimitive.Wrap(name));
		}

		public void SetType(string type)
		{
			SetAttribute(VariableSchema.value_type, AbsPrimitive.Wrap(type));
		}
	}
}
