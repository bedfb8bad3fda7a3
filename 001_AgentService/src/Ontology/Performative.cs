namespace AgentService.Ontology
{
	/// <summary>
	/// ACL agent content performative.
	/// </summary>
	public enum Performative
	{
		/// <summary>
		/// Inform is value 0 and the default. Reordering members changes their numeric values.
		/// </summary>
		Inform,
		QueryIf
	};
}
