using System;

namespace AgentService.Platform.Modules
{
	/// <summary>
	/// A category is core when its 0x100 bit is set.
	/// </summary>
	[Flags]
	public enum ModuleCategory
	{
		/// <summary>
		/// Only the low 4 bits pick the core subtype. Messaging is 0x101, which is 0x100 plus 1.
		/// </summary>
		Core = 0x00100,	//only 4 valid bits allowed (and mark a core part of platform)
		Messaging = 0x00101,
		Persistence = 0x00102,
		Storage = 0x00104,			
		Logging=0x00108,
		/// <summary>
		/// Other is 0x200 and does not have the 0x100 core bit, so it is not core.
		/// </summary>
		Other = 0x00200		
	}
}
