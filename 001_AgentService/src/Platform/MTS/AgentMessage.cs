using System;

namespace AgentService.Platform.MTS
{
	/// <summary>
	/// A message between agents, as the transport service hands it over.
	/// </summary>
	[Serializable]
	public class AgentMessage
	{
	}
}
