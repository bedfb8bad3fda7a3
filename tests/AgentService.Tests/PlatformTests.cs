/*
 * Unit tests for the platform's value types and typed collections: agent identifiers, agent and
 * service descriptions, ontology descriptors, search constraints, message bodies, messages,
 * conversations and module descriptors. Each test builds objects directly, with no running
 * platform, and checks equality, hashing, argument checks and the order items keep as collections
 * grow. Most collections are created with the arguments (1, 1) and then filled past that, so their
 * growth is exercised too. Several tests enumerate a collection inside an enumeration of itself,
 * to check that each enumeration keeps its own position.
 */
using System;
using System.Linq;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using AgentService.Ontology;
using AgentService.Platform.AMS;
using AgentService.Platform.DF;
using AgentService.Platform.Modules;
using AgentService.Platform.MTS;
using Xunit;

public class PlatformTests
{
    [Fact]
    public void AidsCompareByGlobalNameAndCollect()
    {
        // b is built with the five-argument constructor and an address, and a with the
        // two-argument one, so the equality checks below must not depend on those extra fields.
        AID a = new AID("ams", "hap1"), b = new AID("df", "hap1", false, "", "tcp://x");
        Assert.Equal("ams@hap1", a.GlobalName);
        // Equality goes by global name only: the flag and domain differ here, yet the two AIDs
        // compare equal, and their hash codes must agree as well.
        Assert.Equal(new AID("ams", "hap1", true, "dom"), a);
        Assert.Equal(a.GetHashCode(), new AID("ams", "hap1").GetHashCode());
        Assert.NotEqual(a, new AID("ams", "hap2"));
        var c = new AIDCollection(1, 1);
        // Duplicates are kept: the third Add is equal to a and still takes a place, at index 2.
        c.Add(a); c.Add(b); c.Add(new AID("ams", "hap1"));
        var more = new AIDCollection(); more.Add(new AID("x", "h"));
        // Adding a collection appends each of its items, so the count goes from 3 to 4.
        c.Add(more);
        Assert.Equal(4, c.Count);
        // a is equal to the items at 0 and 2, and IndexOf reports 2.
        Assert.Equal(2, c.IndexOf(a)); // last match
        c.Remove(new AID("ams", "hap1")); // by Equals, first one only
        // Removing index 0 leaves df, then the second ams, then x.
        Assert.Equal(new[] { "df", "ams", "x" }, c.Cast<AID>().Select(x => x.Name));
        Assert.True(c.Contains(b));
        // With three items, the inner enumeration yields 3 for each of the 3 outer items: 3 × 3 =
        // 9.
        Assert.Equal(9, c.Cast<AID>().SelectMany(x => c.Cast<AID>()).Count()); // nested loops keep their own places
        Assert.Throws<ArgumentNullException>(() => c.Add((AID)null));
    }

    [Fact]
    public void AgentDescriptionsKeepStateByTokenAndCollect()
    {
        // The last argument is a token, and SetState only takes effect when it is given the same
        // token, 7. The call with 8 leaves the state at Initiated.
        var d = new AgentDescription(new AID("a", "h"), "me", AgentState.Initiated, 7);
        d.SetState(AgentState.Active, 8);
        Assert.Equal(AgentState.Initiated, d.State);
        d.SetState(AgentState.Active, 7);
        Assert.Equal(AgentState.Active, d.State);
        var c = new AgentDescriptionCollection(1, 1);
        var e = new AgentDescription(new AID("b", "h"), "me", AgentState.Waiting, true, 1);
        c.Add(d); c.Add(e);
        // Two items enumerated inside their own enumeration give 2 × 2 = 4.
        Assert.Equal(4, c.Cast<AgentDescription>().SelectMany(x => c.Cast<AgentDescription>()).Count());
        var joined = new AgentDescriptionCollection();
        // joined holds e first, and Add(c) then appends c's d and e after it.
        joined.Add(e); joined.Add(c);
        Assert.Equal(new[] { e, d, e }, joined.Cast<AgentDescription>()); // added after the items held
        // Contains and Remove take an AID and find the description that carries it.
        Assert.True(c.Contains(new AID("b", "h")));
        Assert.Equal(1, c.IndexOf(e));
        c.Remove(new AID("a", "h"));
        // Removing d by its AID moves e from index 1 down to index 0.
        Assert.Same(e, c[0]);
        Assert.Single(c);
        c.RemoveAll();
        c.Add(d);
        Assert.Null(c.Current); // the cursor is back before the first item
        // The collection acts as its own cursor here, so MoveNext and Current are called on the
        // collection itself.
        Assert.True(c.MoveNext());
        Assert.Same(d, c.Current);
    }

    [Fact]
    public void ServicesMatchAndDescribeAnAgent()
    {
        var sell = new ServiceDescription("Sell", "Trade", 1, true);
        // Name matching ignores case, and with only ByName the differing type "x" does not count.
        Assert.True(sell.Match(new ServiceDescription("sell", "x"), ServiceComparison.ByName));
        Assert.False(sell.Match(new ServiceDescription("sell", "x"), ServiceComparison.ByName | ServiceComparison.ByType));
        Assert.True(sell.Match(new ServiceDescription("SELL", "trade"), ServiceComparison.ByName | ServiceComparison.ByType));
        var all = ServiceComparison.ByName | ServiceComparison.ByType | ServiceComparison.BySubType;
        // Under BySubType, the two-argument form does not match sell, while the same subtype 1
        // given with false does.
        Assert.False(sell.Match(new ServiceDescription("Sell", "Trade"), all));
        Assert.True(sell.Match(new ServiceDescription("Sell", "Trade", 1, false), all));
        Assert.False(sell.Match(sell, ServiceComparison.ByType));
        // Equals ignores case and type: "SELL" with type "Other" equals sell.
        Assert.Equal(sell, new ServiceDescription("SELL", "Other"));
        // ToString joins the name, type and subtype with '#'.
        Assert.Equal("Sell#Trade#1", sell.ToString());
        var set = new ServiceDescription { Name = "Sell", Type = "Trade", SubType = 1 };
        Assert.Equal(sell.GetHashCode(), set.GetHashCode());
        // sell and ("SELL", "Other") collapse into one entry and the default instance is another,
        // so the set has 2 items.
        Assert.Equal(2, new System.Collections.Generic.HashSet<ServiceDescription> { sell, new ServiceDescription("SELL", "Other"), new ServiceDescription() }.Count);
        var found = new ServiceDescriptionCollection(1, 1);
        found.Add(sell); found.Add(set);
        Assert.Equal(4, found.Cast<ServiceDescription>().SelectMany(x => found.Cast<ServiceDescription>()).Count());

        var df = new DFAgentDescription(new AID("seller", "h"));
        df.Services.Add(sell); df.Services.Add(set);
        // Setting Aid to null leaves the AID given to the constructor in place, as the next line
        // checks.
        df.Aid = null;
        Assert.Equal("seller@h", df.Aid.GlobalName);
        // sell and set are equal by name, yet IndexOf reports 1, the later position, just as
        // AIDCollection did.
        Assert.Equal(1, df.Services.IndexOf(set));
        Assert.Equal(2, df.Services.Cast<ServiceDescription>().Count());
        Assert.Throws<ArgumentNullException>(() => new DFAgentDescription(null));
    }

    [Fact]
    public void DescriptionsHoldOntologies()
    {
        var df = new DFAgentDescription(new AID("seller", "h"));
        df.Ontologies.Add(new OntologyTypeDescriptor(typeof(BasicOntology)));
        df.Ontologies.Add(new OntologyTypeDescriptor(typeof(Ontology)));
        Assert.Equal(2, df.Ontologies.Count);
        // FullTypeName is the namespace-qualified name of the type given to the descriptor.
        Assert.Equal("AgentService.Ontology.Ontology", df.Ontologies[1].FullTypeName);
        var grown = new OntologyTypeDescriptorCollection(1, 1);
        grown.Add(df.Ontologies[0]); grown.Add(df.Ontologies[1]);
        // The grown collection stores the very instance it was given, not a copy.
        Assert.Same(df.Ontologies[1], grown[1]);
        Assert.Throws<ArgumentNullException>(() => df.Ontologies.Add(null));
        // Reading past the last item throws IndexOutOfRangeException, not
        // ArgumentOutOfRangeException.
        Assert.Throws<IndexOutOfRangeException>(() => df.Ontologies[2]);
    }

    [Fact]
    public void SearchConstraintsCheckTheirLimits()
    {
        // MaxDepth reads 0 for (3, 0, SamePlatform) but 3 for (3, 5, Global).
        Assert.Equal(0, new SearchConstraints(3, 0, SearchMethod.SamePlatform).MaxDepth);
        Assert.Equal(3, new SearchConstraints(3, 5, SearchMethod.Global).MaxDepth);
        // A negative value for either of the first two arguments is rejected.
        Assert.Throws<ArgumentException>(() => new SearchConstraints(-1, 0, SearchMethod.SamePlatform));
        Assert.Throws<ArgumentException>(() => new SearchConstraints(1, -1, SearchMethod.Global));
    }

    [Fact]
    public void MessageBodyItemsAddReplaceRemove()
    {
        var body = new MessageBody();
        body.Add("n", 5);
        body.Add("who", new AID("a", "h"));
        // The indexer replaces the value of an existing identifier even when the type changes,
        // here from int to string, and it adds an item when the identifier is new.
        body["n"] = "five";
        Assert.Equal("five", body["n"]);
        body["new"] = 1.5;
        body.Remove("who");
        // The replaced item keeps its place, so "n" stays ahead of "new".
        Assert.Equal(new[] { "n", "new" }, body.Cast<MessageBodyItem>().Select(i => i.Identifier));
        var copy = new MessageBody();
        copy.RestoreFrom(body, true);
        body.Remove("n");
        // Removing "n" from body after the restore leaves copy with both items, so copy keeps its
        // own list of items.
        Assert.Equal(2, copy.Cast<object>().Count());
        // A value that does not fit the declared type is refused, and the test class itself is
        // refused as a type even with a matching instance.
        Assert.Throws<ArgumentException>(() => new MessageBodyItem("x", typeof(int), "s"));
        Assert.Throws<ArgumentException>(() => new MessageBodyItem("x", GetType(), this));
    }

    [Fact]
    public void MessageBodyItemRoundTripsThroughItsStrings()
    {
        var item = new MessageBodyItem("who", typeof(AID), new AID("a", "h", false, "", "tcp://1"));
        // Only the two strings are copied, and copy's Type and Instance are recovered from them.
        var copy = new MessageBodyItem { InstanceString = item.InstanceString, TypeString = item.TypeString };
        Assert.Equal(typeof(AID), copy.Type);
        // The AID's address survives the round trip, not just its name.
        Assert.Equal("tcp://1", ((AID)copy.Instance).Addresses[0]);
        Assert.Equal(item.Instance, copy.Instance);
        // Once the type is known, assigning an instance of another type throws.
        Assert.Throws<ArgumentException>(() => copy.Instance = "x");
    }

    [Fact]
    public void MessageAndConversationCollections()
    {
        AgentMessage m1 = new AgentMessage(), m2 = new AgentMessage();
        var msgs = new AgentMessageCollection(1, 1);
        msgs.Add(m1); msgs.Add(m2); msgs.Add(m1);
        // m1 is held twice, so three items give 3 × 3 = 9.
        Assert.Equal(9, msgs.Cast<AgentMessage>().SelectMany(x => msgs.Cast<AgentMessage>()).Count());
        // Remove takes only the first m1, which leaves m2 and then the second m1.
        msgs.Remove(m1);
        Assert.Equal(new[] { m2, m1 }, msgs.Cast<AgentMessage>());
        msgs.Clear();
        Assert.Empty(msgs);

        var convs = new IConversationCollection(1, 1);
        foreach (var id in new[] { "c1", "c2", "c3" }) convs.Add(Conv.Make(id));
        Assert.Equal(9, convs.Cast<IConversation>().SelectMany(x => convs.Cast<IConversation>()).Count());
        // Conversations are removed by their ConvId string here, and by instance two lines below.
        convs.Remove("c2");
        Assert.Equal(new[] { "c1", "c3" }, convs.Cast<IConversation>().Select(c => c.ConvId));
        convs.Remove(convs[0]);
        Assert.Equal("c3", convs[0].ConvId);
    }

    /// <summary>
    /// Each call on the transparent proxy goes to Invoke, so ConvId, and any other member of
    /// IConversation, returns the id given to Make.
    /// </summary>
    class Conv : RealProxy
    {
        string id;
        Conv(string id) : base(typeof(IConversation)) { this.id = id; }
        public static IConversation Make(string id) { return (IConversation)new Conv(id).GetTransparentProxy(); }
        /// <summary>
        /// Whatever member is called, Invoke answers with id as the return value, no out arguments,
        /// and the caller's call context.
        /// </summary>
        public override IMessage Invoke(IMessage msg)
        {
            var call = (IMethodCallMessage)msg;
            return new ReturnMessage(id, null, 0, call.LogicalCallContext, call);
        }
    }

    [Fact]
    public void ModuleDescriptorsDescribeRealTypes()
    {
        var field = new FieldDescriptor("Name", typeof(string), FieldDescriptor.AccessType.ReadWrite);
        Assert.Equal("System.String", field.Type.FullTypeName);
        // The type descriptor records the assembly name and public key token of the described
        // type's assembly.
        Assert.Equal("mscorlib", field.Type.AssemblyName);
        Assert.Equal(0xb77a5c561934e089UL, field.Type.PublicKeyToken);
        var k = new KnowledgeDescriptor(typeof(AID), new[] { field });
        var b = new BehaviourDescriptor(typeof(AgentDescription), null);
        // A null knowledge list gives an empty Knowledges, while KnowledgeDescriptor throws on
        // null, as the last line checks.
        Assert.Empty(b.Knowledges);
        var t = new AgentTemplateDescriptor(new TypeDescriptor(typeof(PlatformTests)), new[] { k }, null);
        // PlatformTests is declared outside any namespace, so its full name is just the class
        // name, and its token reads 0.
        Assert.Equal("PlatformTests", t.FullTypeName);
        Assert.Equal(0UL, t.PublicKeyToken);
        Assert.Equal("AgentService.Platform.AMS.AID", t.Knowledges[0].FullTypeName);
        Assert.Equal("AgentService", k.AssemblyName);
        // Field descriptors compare by value: the same name, type and access are equal, and a
        // different type is not.
        Assert.Equal(field, new FieldDescriptor("Name", typeof(string), FieldDescriptor.AccessType.ReadWrite));
        Assert.NotEqual(field, new FieldDescriptor("Name", typeof(object), FieldDescriptor.AccessType.ReadWrite));
        Assert.Throws<ArgumentNullException>(() => new KnowledgeDescriptor(typeof(AID), null));
    }
}
