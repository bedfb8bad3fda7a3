namespace AgentService.Ontology.Schema.Abstract
{
	/// <summary>
	/// An identifying referential expression: a variable and the proposition it must satisfy.
	/// </summary>
	public class AbsIRE : AbsObjectImpl, AbsContentElement
	{
		public AbsIRE(string typeName) : base(typeName) {}

		public void SetVariable(AbsVariable variable)
		{
			SetAttribute(IRESchema.variable, variable);
		}

		public void SetProposition(AbsPredicate proposition)
		{
			SetAttribute(IRESchema.proposition, proposition);
		}
	}
}
