/*
 * Lifecycle states of an agent, marked for both data-contract and binary serialization; Unknown
 * comes first, so it is also the default value.
 */
using System;
using System.Runtime.Serialization;

namespace AgentService.Platform.AMS
{
	[DataContract]
	[Serializable]
	public enum AgentState
	{
		[EnumMember]
		Unknown,
		[EnumMember]
		Initiated,
		[EnumMember]
		Active,
		[EnumMember]
		Suspended,
		[EnumMember]
		Waiting,
		[EnumMember]
		Transit,
		[EnumMember]
		Terminated
	}
}
