using System;
using System.Net;
using System.Security.Authentication;

using AgentService.Platform;

namespace AgentService.Interop
{
    /// <summary>
    /// Platform channel error handler delegate.
    /// </summary>
    public delegate void PlatformChannelDelegate(object sender, PlatformChannelEventArgs args);

    /// <summary>
    /// Represents a TCP address (IP + port tuple)
    /// </summary>
    public class TCPAddress
    {
        private IPAddress address;
        private int port;

        /// <summary>
        /// IP address used for this connection
        /// </summary>
        public IPAddress Address
        {
            get { return address; }
        }

        /// <summary>
        /// TCP port number
        /// </summary>
        public int Port
        {
            get { return port; }
        }

        /// <summary>
        /// Creates a new TCPAddress object
        /// </summary>
        /// <param name="address">IPv4 address</param>
        /// <param name="port">port number</param>
        public TCPAddress(string address, int port)
        {
            try
            {
                // Any text IPAddress.Parse accepts is allowed here, even though the doc comment
                // says IPv4.
                this.address = IPAddress.Parse(address);
            }
            catch (ArgumentNullException e)
            {
                throw e;
            }
            catch (FormatException e)
            {
                // Bad text becomes an ArgumentException, with the FormatException kept as the
                // inner exception.
                throw new ArgumentException("Invalid IP address format", "address", e);
            }
            // Accepts ports 0 through 65535, so 0 is let through.
            if (port < 0 || port > 65535)
            {
                throw new ArgumentOutOfRangeException("port", port, "TCP port out of range");
            }
            this.port = port;
        }
    }

    /// <summary>
    /// Defines the platform client
    /// </summary>
    public class PlatformClientInfo
    {
        private User credentials;
        private TCPAddress address;

        /// <summary>
        /// Platform client credentials
        /// </summary>
        public User Credentials
        {
            get { return credentials; }
        }

        public TCPAddress Address
        {
            get { return address; }
        }

        /// <summary>
        /// Both arguments are stored as given. The address may be null.
        /// </summary>
        public PlatformClientInfo(User credentials, TCPAddress address)
        {
            this.credentials = credentials;
            this.address = address;
        }
    }

    /// <summary>
    /// A persistent connection with the device's platform
    /// Encapsulates an interoperation channel with a Distributed Agent Platform service.
    /// </summary>
    public interface IPlatformChannel
    {
        /// <summary>
        /// Channel state change event handler
        /// Channel Error event.
        /// </summary>
        event PlatformChannelDelegate ChannelError;

        /// <summary>
        /// Gets the Platform's public key
        /// </summary>
        byte[] PlatformPublicKey { get; }

        /// <summary>
        /// Platform location
        /// </summary>
        TCPAddress PlatformAddress { get; }

        /// <summary>
        /// Information about the client bound to this channel
        /// </summary>
        PlatformClientInfo Client { get; }

        /// <summary>
        /// Gets the current channel state
        /// Return the actual platform channel stte.
        /// </summary>
        ChannelState State
        {
            // State is a flags value. Compare it against composites such as Activating or Error
            // with a bitwise test, not with equality.
            get;
        }

        /// <summary>
        /// Gets the Platform Controller object
        /// </summary>
        AgentService.Platform.IPlatformController Controller { get; }

        /// <summary>
        /// Gets or sets a watchdog flag that determines whether the channel
        /// must be automatically closed when an error is reported
        /// Gets or sets the auto close on error.
        /// </summary>
        bool AutoCloseOnError { get; set; }

        /// <summary>
        /// Attempts to reconnect a disconnected channel
        /// Tries to reconnect the broken platform channel.
        /// </summary>
        void Reconnect();

        /// <summary>
        /// Closes this channel
        /// Close this interop channel.
        /// </summary>
        void Close();
    }
}
