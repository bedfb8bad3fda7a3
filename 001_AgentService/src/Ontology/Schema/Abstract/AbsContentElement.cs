namespace AgentService.Ontology.Schema.Abstract
{
	/// <summary>
	/// An abstract descriptor that can be the content of a message.
	/// </summary>
	public interface AbsContentElement : AbsObject
	{
	}
}
