using System.Net.Sockets;
using System.Threading;
using System.Net;
using AgentService.Interop;

namespace AgentService.Interop.Implementation
{
    /// <summary>
    /// Keeps one background connection to the agent platform. Connecting starts on a worker thread
    /// from the constructor, so State changes after construction returns.
    /// </summary>
    public class PlatformChannel : IPlatformChannel
    {
        private byte[] key;
        private TCPAddress address;
        private PlatformClientInfo client;
        private ChannelState state;
        private AgentService.Platform.IPlatformController controller;
        private PlatformChannelDelegate c;
        private bool bAutoClose;
        
        private PlatformBinder binder;
        private Thread connectorThread;
        
        public byte[] PlatformPublicKey
        {
            get { return key; }
        }

        public TCPAddress PlatformAddress
        {
            get { return address; }
        }

        public PlatformClientInfo Client
        {
            get { return client; }
        }

        public ChannelState State
        {
            get { return state; }
        }

        public AgentService.Platform.IPlatformController Controller
        {
            get { return controller; }
        }

        public event PlatformChannelDelegate ChannelError
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add { c += value; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove { c -= value; }
        }

        /// <summary>
        /// Turning the flag on while State already carries an Error bit closes the channel at once
        /// instead of waiting for the next error.
        /// </summary>
        public bool AutoCloseOnError
        {
            get { return bAutoClose; }
            set
            {
                bAutoClose = value;
                /* Should we close now? */
                if (bAutoClose && 
                    (state & ChannelState.Error) != 0)
                    {
                    this.Close(true);
                }
            }
        }

        /// <summary>
        /// The binding address is always null here, so Client.Address starts out null.
        /// </summary>
        public PlatformChannel(PlatformBinder binder, User user, TCPAddress address, byte[] publicKey)
        {
            bAutoClose = false;
            this.binder = binder;
            this.address = address;
            this.key = publicKey;
            TCPAddress bindingAddress = null;
            this.client = new PlatformClientInfo(user, bindingAddress);

            /* Create platform connector thread */
            this.connectorThread = new Thread(new ThreadStart(DoActivation));
            this.connectorThread.Start();
        }

        public void Reconnect()
        {
           
        }

        public void Close()
        {
            this.Close(true);
        }

        /// <summary>
        /// Returns early once the state is Disconnected, so a second close never signals the binder
        /// again. Passing false lets the binder close a channel without being called back.
        /// </summary>
        internal void Close(bool bNotifyBinder)
        {
            if (state == ChannelState.Disconnected)
            {
                /* Already closed */
                return;
            }

            state = ChannelState.Disconnected;
            if (bNotifyBinder)
            {
                binder.SignalClose(this);
            }
        }

        /// <summary>
        /// Runs on the connector thread. The state moves from Connecting to Authenticating, or to
        /// Disconnected if the socket fails. Other socket exceptions are not caught here.
        /// </summary>
        private void DoActivation()
        {
            /* Connecting */
            state = ChannelState.Connecting;
            Socket platformSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            IPEndPoint endPoint = new IPEndPoint(address.Address, address.Port);
            try
            {
                platformSocket.Connect(endPoint);
                /* Authenticating */
                state = ChannelState.Authenticating;
            }
            catch (SocketException)
            {
                /* Connection error: close the channel */
                state = ChannelState.Disconnected;
            }
        }
    }
}
