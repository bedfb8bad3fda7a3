/*
 * Combinable search scopes, where Global equals SamePlatform|OtherPlatform, that is 1|2 = 3.
 */
using System;
using System.Runtime.Serialization;

namespace AgentService.Platform.DF
{
	[DataContract]
	[Flags]
	public enum SearchMethod
	{
		[EnumMember]
		SamePlatform = 1,
		[EnumMember]
		OtherPlatform = 2,
		[EnumMember]
		Global = 3
	}
}
