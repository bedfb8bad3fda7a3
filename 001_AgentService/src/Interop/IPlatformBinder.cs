using System;
using System.Security.Authentication;
using AgentService.Platform;

namespace AgentService.Interop
{
    /// <summary>
    /// Binds clients to platform services.
    /// </summary>
    public interface IPlatformBinder
    {        
        /// <summary>
        /// Get array of active platform connections.
        /// </summary>
        IPlatformChannel[] ActiveConnections 
        { 
            // Read-only. Channels come only from Connect, and CloseAllChannels is the interface's
            // way to end them all at once. Each channel can also be closed through its own Close.
            get; 
        }
        
        /// <summary>
        /// Connect to a platform service.
        /// </summary>        
        /// <param name="user">
        /// A <see cref="System.String"/> containing the user identity.
        /// </param>
        /// <param name="pwd">
        /// A <see cref="System.String"/> containing the user password.
        /// </param>
        /// <param name="address">
        /// A <see cref="TCPAddress"/> the TCP service endppoint.
        /// </param>
        /// <param name="publicKey">
        /// A <see cref="System.Byte"/>[] containing the platform public key.
        /// </param>
        /// <returns>
        /// A <see cref="IPlatformChannel"/> instane.
        /// </returns>
        IPlatformChannel Connect(string user, string pwd, TCPAddress address, byte[] publicKey);
        
        /// <summary>
        /// Close all active platform channels.
        /// </summary>
        void CloseAllChannels();
    }
}
