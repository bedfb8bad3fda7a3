using System;

namespace AgentService.Platform
{
	/// <summary>
	/// The states of the platform
	/// </summary>
	[Flags]
	public enum PlatformState
	{
		/// <summary>
		/// Each stable state holds one bit from bit 12 up. Transient states add a low bit from
		/// TransientMask to their parent state.
		/// </summary>
		Unknown			=	0x0000,
		FailStart		=	0x0001<<12,	//Fail To Start
		Idle			=	0x0002<<12,	//Initiation or Terminated
		Ready			=	0x0004<<12,	//Ready to run (or pause or stopped)
		/// <summary>
		/// Starting equals 0x4000 plus 1, which is 0x4001, so a test on the Ready bit still matches
		/// it.
		/// </summary>
		Starting		=	Ready|0x0001,	//starting services
		Activating		=	Ready|0x0002, //activating init agents
		Running			=	0x0001<<15,	//Running
		/// <summary>
		/// Stopping equals 0x8000 plus 4, which is 0x8004. ShuttingDown is 0x8008.
		/// </summary>
		Stopping		=	Running|0x0004,	//Stopping
		ShuttingDown	=	Running|0x0008,	//Shutting down

		/// <summary>
		/// A state is transient when (state &amp; TransientMask) is not zero. For example, 0x8004
		/// &amp; 0x0FFF gives 4.
		/// </summary>
		TransientMask	=	0x0FFF	//One bit marks a transient state
	}
}
