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
        Assert.IsType<FormatException>(e.InnerException);
        Assert.Throws<ArgumentOutOfRangeException>(() => new TCPAddress("127.0.0.1", 65536));
        Assert.Throws<ArgumentOutOfRangeException>(() => new TCPAddress("127.0.0.1", -1));
        Assert.Throws<ArgumentNullException>(() => new TCPAddress(null, 80));
    }

    static ChannelState Settle(IPlatformChannel c)
    {
        SpinWait.SpinUntil(() => (c.State & (ChannelState.Authenticating | ChannelState.Disconnected)) != 0, 5000);
        return c.State;
    }

    [Fact]
    public void BinderConnectsAndClosesChannels()
    {
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        var closed = new TcpListener(IPAddress.Loopback, 0);
        closed.Start();
        int open = ((IPEndPoint)listener.LocalEndpoint).Port, shut = ((IPEndPoint)closed.LocalEndpoint).Port;
        closed.Stop();
        try
        {
            var binder = new PlatformBinder();
            var key = new byte[] { 1 };
            var up = binder.Connect("bob", "pw", new TCPAddress("127.0.0.1", open), key);
            var down = binder.Connect("bob", "pw", new TCPAddress("127.0.0.1", shut), key);
            var other = binder.Connect("eve", "pw", new TCPAddress("127.0.0.1", open), key);
            Assert.Equal(ChannelState.Authenticating, Settle(up));
            Assert.Equal(ChannelState.Disconnected, Settle(down));
            Settle(other);
            Assert.Equal("bob", up.Client.Credentials.Name);
            Assert.Same(key, up.PlatformPublicKey);
            Assert.Equal(3, binder.ActiveConnections.Length);

            up.Close();
            Assert.Equal(ChannelState.Disconnected, up.State);
            up.Close();
            Assert.Equal(new[] { down, other }, binder.ActiveConnections);

            binder.CloseAllChannels();
            Assert.Empty(binder.ActiveConnections);
            Assert.Equal(ChannelState.Disconnected, other.State);
        }
        finally { listener.Stop(); }
    }
}
