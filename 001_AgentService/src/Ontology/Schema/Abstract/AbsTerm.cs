namespace AgentService.Ontology.Schema.Abstract
{
	/// <summary>
	/// An abstract descriptor that can fill a slot: a concept, an aggregate, a primitive or a variable.
	/// </summary>
	public interface AbsTerm : AbsObject
	{
	}
}
