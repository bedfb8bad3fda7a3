using System.Runtime.Serialization;

namespace AgentService.Platform.MTS
{
	/// <summary>
	/// The negative value keeps internal service traffic apart from agent messages, which are 0.
	/// </summary>
	[DataContract]
	public enum MessageType
	{
		/// <summary>
		/// The platform sets this itself; it is not used for agent-to-agent messages.
		/// </summary>
		[EnumMember]
		ServiceMessage=-1,	//for internal use in platform only
		[EnumMember]
		SimpleMessage=0		//for agent communication
	}
}
