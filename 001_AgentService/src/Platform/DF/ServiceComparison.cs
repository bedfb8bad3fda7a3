/*
 * Separate bit flags that choose which service fields a comparison uses; for example,
 * ByName|ByType gives 3.
 */
using System;
using System.Runtime.Serialization;

namespace AgentService.Platform.DF
{
	[DataContract]
	[Flags]
	[Serializable]
	public enum ServiceComparison
	{
		[EnumMember]
		ByName=0x0001,
		[EnumMember]
		ByType=0x0002,
		[EnumMember]
		BySubType=0x0004
	}
}
