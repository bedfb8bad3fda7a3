/*
 * Walks through the library in three steps. It builds a "shop" ontology on top of BasicOntology,
 * with a book concept mapped to the Book class, then turns a Book into its abstract descriptor and
 * validates it against that concept. It puts a seller's service in a directory entry and matches
 * it against a request under two sets of comparison flags. Last, it opens a platform channel to a
 * local listener, waits for the channel to settle, closes it, and prints the binder's open-channel
 * count before and after.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using AgentService.Interop;
using AgentService.Interop.Implementation;
using AgentService.Ontology;
using AgentService.Ontology.Schema;
using AgentService.Ontology.Schema.Abstract;
using AgentService.Platform.AMS;
using AgentService.Platform.DF;

// A short tour of AgentService: an ontology, agent identities, the directory and a platform channel.
public class Book
{
    public string Title { get; set; }
    public int Pages { get; set; }
}

public static class Program
{
    public static void Main()
    {
        Ontology shop = new Ontology("shop", BasicOntology.Instance);
        ConceptSchema book = new ConceptSchema("book");
        book.Add("title", (TermSchema)shop.GetSchema(BasicOntology.BO_string));
        // ObjectSchema.optional is 1, so a Book whose pages slot is empty can still pass
        // validation.
        book.Add("pages", (TermSchema)shop.GetSchema(BasicOntology.integer), ObjectSchema.optional);
        shop.Add(book, typeof(Book));
        AbsObject abs = shop.FromObject(new Book { Title = "Agents", Pages = 120 });
        book.Validate(abs, shop);
        Console.WriteLine("ontology {0}: {1} -> {2}, validated", shop.GetName(), typeof(Book).Name, abs.GetTypeName());

        AID seller = new AID("seller", "hap1");
        Console.WriteLine("AID {0} equals seller@hap1: {1}", seller.GlobalName, seller.Equals(new AID("seller", "hap1")));
        DFAgentDescription entry = new DFAgentDescription(seller);
        entry.Services.Add(new ServiceDescription("sell-books", "trade", 1, true));
        ServiceDescription wanted = new ServiceDescription("Sell-Books", "Trade");
        foreach (ServiceDescription sd in entry.Services)
            Console.WriteLine("DF service {0} matches by name+type: {1}, by subtype too: {2}", sd,
                sd.Match(wanted, ServiceComparison.ByName | ServiceComparison.ByType),
                sd.Match(wanted, ServiceComparison.ByName | ServiceComparison.ByType | ServiceComparison.BySubType));

        // Port 0 lets the operating system choose a free port, which is read back from
        // LocalEndpoint. The listener never accepts, so it only gives the channel an address to
        // reach.
        TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        PlatformBinder binder = new PlatformBinder();
        IPlatformChannel channel = binder.Connect("buyer", "secret", new TCPAddress("127.0.0.1", port), new byte[0]);
        // ChannelState is tested as flags, so either flag ends the wait. The return value is
        // ignored, so after the 5000 ms timeout the next line may print some other state.
        SpinWait.SpinUntil(() => (channel.State & (ChannelState.Authenticating | ChannelState.Disconnected)) != 0, 5000);
        Console.WriteLine("channel to 127.0.0.1:{0} is {1}, {2} open", port, channel.State, binder.ActiveConnections.Length);
        channel.Close();
        Console.WriteLine("channel closed: {0}, {1} open", channel.State, binder.ActiveConnections.Length);
        listener.Stop();
    }
}
