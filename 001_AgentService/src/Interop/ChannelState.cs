using System;

namespace AgentService.Interop
{
    /// <summary>
    /// Describes the state of a communication channel.
    /// </summary>
    [Flags]
    public enum ChannelState
    {
        /// <summary>
        /// Members are distinct powers of two starting at 1, so zero is not a named state.
        /// </summary>
        Disconnected = 1,				/// Not connected state.
        Connecting = 2,					/// Connection requested state.
        Authenticating = 4,				/// Authentication is requested among channel peers.
        Active = 8,						/// Communication channel is operative.
        Disconnecting = 16,				/// Disconnection is requested.
        Broken = 32,					/// Communication channel has been broken.
        FailConnect = 64,				/// Cannot connect to the desired server.
        FailAuth = 128,					/// Connection has been requested but an authentication error ocurred.
        ProtocolError = 256,			/// Some error occured duruing interop.
        /// <summary>
        /// Activating and Error are unions of several bits, so test them with a bitwise AND or
        /// HasFlag. A single state never equals either one.
        /// </summary>
        Activating = Connecting | Authenticating,
        Error = FailConnect | FailAuth | ProtocolError | Broken
    }
}
