/*
 * Tests TCPAddress checks and the life of channels made by PlatformBinder, over real loopback
 * sockets: a TcpListener stands in for the platform, and a port freed just after binding stands in
 * for one that refuses connections. Channels connect in the background, so the tests poll State
 * through Settle instead of reading it right after Connect. After each close, the test checks
 * ActiveConnections to show which channels the binder still lists.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using AgentService.Interop;
using AgentService.Interop.Implementation;
using Xunit;

public class InteropTests
{
    [Fact]
    public void TcpAddressParsesAndChecksRange()
    {
        var a = new TCPAddress("127.0.0.1", 0);
        Assert.Equal(IPAddress.Loopback, a.Address);
        Assert.Equal(65535, new TCPAddress("::1", 65535).Port);
        var e = Assert.Throws<ArgumentException>(() => new TCPAddress("1.2.x", 80));
        // A malformed address surfaces as ArgumentException, with the parser's FormatException
        // kept as its inner exception.
        Assert.IsType<FormatException>(e.InnerException);
        Assert.Throws<ArgumentOutOfRangeException>(() => new TCPAddress("127.0.0.1", 65536));
        Assert.Throws<ArgumentOutOfRangeException>(() => new TCPAddress("127.0.0.1", -1));
        Assert.Throws<ArgumentNullException>(() => new TCPAddress(null, 80));
    }

    /// <summary>
    /// Waits up to five seconds for any of the Authenticating, Disconnected or Error bits, then
    /// returns the state as it stands, even on timeout; the FailConnect asserts rely on a refused
    /// channel setting one of these bits.
    /// </summary>
    static ChannelState Settle(IPlatformChannel c)
    {
        SpinWait.SpinUntil(() => (c.State & (ChannelState.Authenticating | ChannelState.Disconnected | ChannelState.Error)) != 0, 5000);
        return c.State;
    }

    /// <summary>
    /// Port 0 lets the OS pick a free loopback port, and stopping the listener leaves a port that
    /// refuses connections unless another process takes it.
    /// </summary>
    static int ClosedPort()
    {
        var closed = new TcpListener(IPAddress.Loopback, 0);
        closed.Start();
        int port = ((IPEndPoint)closed.LocalEndpoint).Port;
        closed.Stop();
        return port;
    }

    [Fact]
    public void BinderConnectsAndClosesChannels()
    {
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int open = ((IPEndPoint)listener.LocalEndpoint).Port, shut = ClosedPort();
        try
        {
            var binder = new PlatformBinder();
            var key = new byte[] { 1 };
            var up = binder.Connect("bob", "pw", new TCPAddress("127.0.0.1", open), key);
            var down = binder.Connect("bob", "pw", new TCPAddress("127.0.0.1", shut), key);
            var other = binder.Connect("eve", "pw", new TCPAddress("127.0.0.1", open), key);
            Assert.Equal(ChannelState.Authenticating, Settle(up));
            Assert.Equal(ChannelState.FailConnect, Settle(down));
            Settle(other);
            Assert.Equal("bob", up.Client.Credentials.Name);
            Assert.Same(key, up.PlatformPublicKey);
            // Each Connect adds its channel whether or not it reached a listener, so the refused
            // one counts too.
            Assert.Equal(3, binder.ActiveConnections.Length);

            using (Socket peer = listener.AcceptSocket())
            {
                up.Close();
                peer.ReceiveTimeout = 5000;
                Assert.Equal(0, peer.Receive(new byte[1])); // the listener sees the connection end
            }
            Assert.Equal(ChannelState.Disconnected, up.State);
            // A second Close on a channel that is already closed is expected to change neither its
            // state nor the list.
            up.Close();
            Assert.Equal(new[] { down, other }, binder.ActiveConnections);

            var quick = binder.Connect("bob", "pw", new TCPAddress("127.0.0.1", open), key);
            quick.Close();
            // Gives the background connect time to finish, so the next assert would catch the
            // channel coming back.
            Thread.Sleep(200);
            Assert.Equal(ChannelState.Disconnected, quick.State); // the connector does not revive it
            Assert.Equal(new[] { down, other }, binder.ActiveConnections);

            binder.CloseAllChannels();
            Assert.Empty(binder.ActiveConnections);
            Assert.Equal(ChannelState.Disconnected, other.State);
        }
        finally { listener.Stop(); }
    }

    [Fact]
    public void FailedChannelReportsClosesAndReconnects()
    {
        int port = ClosedPort();
        var binder = new PlatformBinder();
        var address = new TCPAddress("127.0.0.1", port);
        // A null key is accepted here; the refusal alone drives the test.
        var kept = binder.Connect("bob", "pw", address, null);
        Assert.Equal(ChannelState.FailConnect, Settle(kept));
        Assert.Equal(new[] { kept }, binder.ActiveConnections); // listed until the user closes it
        kept.Close();
        Assert.Empty(binder.ActiveConnections);

        var channel = binder.Connect("bob", "pw", address, null);
        Settle(channel);
        channel.AutoCloseOnError = true; // closes a failed channel at once
        Assert.Equal(ChannelState.Disconnected, channel.State);
        Assert.Empty(binder.ActiveConnections);

        // ChannelError is raised from the background connect, so a blocking collection lets the
        // test wait for it with a timeout.
        var errors = new System.Collections.Concurrent.BlockingCollection<PlatformChannelEventArgs>();
        channel.ChannelError += (sender, args) => errors.Add(args);
        channel.Reconnect();
        PlatformChannelEventArgs error;
        Assert.True(errors.TryTake(out error, 5000));
        Assert.IsType<SocketException>(error.Error);
        Assert.True(SpinWait.SpinUntil(() => binder.ActiveConnections.Length == 0, 5000)); // closed on error
        Assert.Equal(ChannelState.Disconnected, channel.State);

        // Listening on the same port turns the refused address into a working one, so Reconnect on
        // the old channel now gets through.
        var listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        try
        {
            channel.Reconnect();
            Assert.Equal(ChannelState.Authenticating, Settle(channel));
            Assert.Equal(new[] { channel }, binder.ActiveConnections);
            channel.Reconnect(); // an active channel is left as it is
            Assert.Equal(ChannelState.Authenticating, channel.State);
            binder.CloseAllChannels();
        }
        finally { listener.Stop(); }
    }
}
