/*
 * Connects to a platform over TCP on a background thread and tracks the channel state through
 * Connecting, Authenticating, FailConnect and Disconnected. The constructor and Reconnect both go
 * through StartConnector, which sets Connecting and starts DoActivation on a new thread. Close
 * sets Disconnected, closes the socket and tells the binder. The synchronized methods and the
 * lock(this) blocks share the instance's monitor. After each lock the connector checks the state
 * again, so it notices a Close that came in between.
 */
using System;
using System.Net.Sockets;
using System.Threading;
using System.Net;
using AgentService.Interop;

namespace AgentService.Interop.Implementation
{
    public class PlatformChannel : IPlatformChannel
    {
        private byte[] key;
        private TCPAddress address;
        private PlatformClientInfo client;
        /// <summary>
        /// Volatile because the State getter and AutoCloseOnError read it without the monitor while
        /// the connector thread writes it.
        /// </summary>
        private volatile ChannelState state;
        private AgentService.Platform.IPlatformController controller;
        private PlatformChannelDelegate channelError;
        private bool bAutoClose;
        
        private PlatformBinder binder;
        private Thread connectorThread;
        private Socket platformSocket;
        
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
            // Synchronized on an instance accessor locks this, the same monitor that Close,
            // Reconnect and DoActivation use.
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add { channelError += value; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove { channelError -= value; }
        }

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
                    // Setting the flag while an Error bit is already set closes at once, since no
                    // later error report would trigger the close.
                    this.Close(true);
                }
            }
        }

        public PlatformChannel(PlatformBinder binder, User user, TCPAddress address, byte[] publicKey)
        {
            bAutoClose = false;
            this.binder = binder;
            this.address = address;
            this.key = publicKey;
            TCPAddress bindingAddress = null;
            this.client = new PlatformClientInfo(user, bindingAddress);

            // Called last so that binder, address and key are set before the connector thread
            // reads them.
            StartConnector();
        }

        /// <summary>
        /// Runs the connector again for a channel that is Disconnected or in an Error state, and
        /// lists it among the binder's active connections again.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        public void Reconnect()
        {
            if (state != ChannelState.Disconnected && (state & ChannelState.Error) == 0)
                return;
            // The binder is told before the connector starts, so the channel is listed again even
            // if the new attempt fails at once.
            binder.SignalOpen(this);
            StartConnector();
        }

        public void Close()
        {
            this.Close(true);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        internal void Close(bool bNotifyBinder)
        {
            if (state == ChannelState.Disconnected)
            {
                /* Already closed */
                return;
            }

            // Set before the socket is closed. DoActivation then fails on the closed socket, finds
            // the state no longer Connecting and raises no ChannelError.
            state = ChannelState.Disconnected;
            if (platformSocket != null)
                platformSocket.Close();
            // Passing false skips binder.SignalClose; the public Close always passes true.
            if (bNotifyBinder)
            {
                binder.SignalClose(this);
            }
        }

        private void StartConnector()
        {
            /* Connecting */
            state = ChannelState.Connecting;
            /* Create platform connector thread */
            this.connectorThread = new Thread(new ThreadStart(DoActivation));
            this.connectorThread.Start();
        }

        /// <summary>
        /// Runs on the connector thread. The state moves from Connecting to Authenticating, or to
        /// FailConnect if the socket fails: ChannelError is raised, and AutoCloseOnError closes the
        /// channel. A channel closed meanwhile stays Disconnected.
        /// </summary>
        private void DoActivation()
        {
            lock (this)
            {
                if (state != ChannelState.Connecting)
                    return;
                // Created under the lock, so a Close either comes first and stops this run, or
                // comes after and closes this socket.
                platformSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            }
            IPEndPoint endPoint = new IPEndPoint(address.Address, address.Port);
            try
            {
                // Connect runs outside the lock so that a slow connection does not block Close,
                // which may close the socket under it.
                platformSocket.Connect(endPoint);
                /* Authenticating */
                lock (this)
                    if (state == ChannelState.Connecting)
                        state = ChannelState.Authenticating;
            }
            catch (SocketException e)
            {
                lock (this)
                {
                    if (state != ChannelState.Connecting)
                        return;
                    /* Connection error */
                    state = ChannelState.FailConnect;
                }
                // Copied to a local so that a handler removed on another thread between the check
                // and the call cannot leave a null delegate; the handler runs outside the lock.
                PlatformChannelDelegate handler = channelError;
                if (handler != null)
                    handler(this, new PlatformChannelEventArgs(e));
                if (bAutoClose)
                    this.Close(true);
            }
            catch (ObjectDisposedException)
            {
                /* Closed while connecting */
            }
        }
    }
}
