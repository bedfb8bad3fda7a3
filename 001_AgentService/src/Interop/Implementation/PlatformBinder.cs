using System.Collections.Generic;
using AgentService.Interop;

namespace AgentService.Interop.Implementation
{
    /// <summary>
    /// Binds clients to platform services and keeps the channels it opened until they close.
    /// </summary>
    public class PlatformBinder : IPlatformBinder
    {
        private List<PlatformChannel> channels = new List<PlatformChannel>();

        public IPlatformChannel[] ActiveConnections
        {
            get { lock (channels) return channels.ToArray(); }
        }

        /// <summary>
        /// Connects as a plain user; the channel goes on connecting on its own thread.
        /// </summary>
        public IPlatformChannel Connect(string user, string pwd, TCPAddress address, byte[] publicKey)
        {
            PlatformChannel channel = new PlatformChannel(this, new User(user, pwd, UserGroup.User), address, publicKey);
            lock (channels) channels.Add(channel);
            return channel;
        }

        public void CloseAllChannels()
        {
            foreach (PlatformChannel channel in ActiveConnections)
            {
                channel.Close(false);
            }
            lock (channels) channels.Clear();
        }

        internal void SignalOpen(PlatformChannel channel)
        {
            lock (channels) if (!channels.Contains(channel)) channels.Add(channel);
        }

        internal void SignalClose(PlatformChannel channel)
        {
            lock (channels) channels.Remove(channel);
        }
    }
}
