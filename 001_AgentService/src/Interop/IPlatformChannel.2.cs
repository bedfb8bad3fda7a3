using System.Security.Authentication;
using AgentService.Platform;

namespace AgentService.Interop
{	
	/// <summary>
	/// Platform channel error handler delegate.
	/// </summary>
	public delegate void PlatformChannelDelegate(object sender, PlatformChannelEventArgs args);
	
    /// <summary>
    /// Encapsulates an interoperation channel with a Distributed Agent Platform service.
    /// </summary>
    public interface IPlatformChannel
	{		
		byte[] PlatformPublicKey 
		{ 
			get; 
		}
		
		TCPAddress PlatformAddress
		{
			get;
		}
		
		/// <summary>
		/// Channel Error event.
		/// </summary>
		event PlatformChannelDelegate ChannelError;

		PlatformClientInfo Client
		{
			get;
		}
		
		/// <summary>
		/// Return the actual platform channel stte.	
		/// </summary>
		ChannelState State 
		{ 
			// State is a flags value. Compare it against composites such as Activating or Error
			// with a bitwise test, not with equality.
			get; 
		}
		
		/// <summary>
		/// Gets or sets the auto close on error.
		/// </summary>		
		bool AutoCloseOnError
		{
			get;
			set;
		}
		
		IPlatformController Controller
		{
			get;
		}		
		
		/// <summary>
		/// Close this interop channel.
		/// </summary>					
		void Close();
		
		/// <summary>
		/// Tries to reconnect the broken platform channel.
		/// </summary>
		void Reconnect();
	}
}
