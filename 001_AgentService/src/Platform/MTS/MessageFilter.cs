namespace AgentService.Platform.MTS
{
	/// <summary>
	/// Selects messages out of an agent's message pile.
	/// </summary>
	public class MessageFilter
	{
	}
}
