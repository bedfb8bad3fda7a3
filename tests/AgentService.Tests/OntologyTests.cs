/*
 * Tests the ontology layer: a small shop ontology built on BasicOntology holds schemas and class
 * bindings, FromObject turns .NET objects into abstract descriptors, and each schema's Validate
 * checks a descriptor against it. Check joins these by finding the schema through the descriptor's
 * own type name, so any descriptor can be validated in the ontology that made it. Book, Buy, Club
 * and Shelf are the .NET sides of the entries bound with Add, and FromObject fills slots from
 * their properties.
 */
using System;
using System.Collections;
using System.Linq;
using AgentService.Ontology;
using AgentService.Ontology.Interfaces;
using AgentService.Ontology.Schema;
using AgentService.Ontology.Schema.Abstract;
using AgentService.Ontology.Validation;
using AgentService.Platform.AMS;
using Xunit;
using SL0 = AgentService.Ontology.SL0;

/// <summary>
/// Bound to the book schema; FromObject fills its slots from these properties, Unit_price feeding
/// the unit-price slot.
/// </summary>
public class Book : Concept
{
    public string Name { get; set; }
    public int Unit_price { get; set; }
    public string Isbn { get; set; }
}

/// <summary>
/// Bound to buy; Item becomes a book concept in the item slot and Buyer an agent-identifier, and
/// Check passing shows both mandatory slots are filled.
/// </summary>
public class Buy : AgentAction
{
    public Book Item { get; set; }
    public AID Buyer { get; set; }
}

/// <summary>
/// A list type bound to its own aggregate schema, so FromObject names the aggregate shelf instead
/// of sequence.
/// </summary>
public class Shelf : System.Collections.Generic.List<Book> { }

/// <summary>
/// Tags come out as the string_collection type set in the club schema, while the AIDCollection in
/// Members comes out as a plain sequence.
/// </summary>
public class Club : Concept
{
    public System.Collections.Generic.List<string> Tags { get; set; }
    public AIDCollection Members { get; set; }
}

public class OntologyTests
{
    // item(name, unit-price?) <- book(+isbn); cart(items: 1..3 items); buy(item, buyer); owns(owner, item)
    static Ontology Shop()
    {
        // Built on BasicOntology, so primitives, aid and the performative schemas are all
        // reachable through GetSchema on this ontology.
        var o = new Ontology("shop", BasicOntology.Instance);
        var item = new ConceptSchema("item");
        item.Add("name", (TermSchema)o.GetSchema(BasicOntology.BO_string));
        // ObjectSchema.optional makes unit-price the slot that IsMandatory reports false for.
        item.Add("unit-price", (TermSchema)o.GetSchema(BasicOntology.integer), ObjectSchema.optional);
        var book = new ConceptSchema("book");
        // Book takes item's slots ahead of its own, which is why its names read name, unit-price,
        // isbn.
        book.AddSuperSchema(item);
        book.Add("isbn", (TermSchema)o.GetSchema(BasicOntology.BO_string));
        var cart = new ConceptSchema("cart");
        // The items aggregate may hold 1 to 3 elements; the cart checks below test the bounds with
        // zero, three and four.
        cart.Add("items", item, 1, 3);
        var buy = new AgentActionSchema("buy");
        buy.Add("item", item);
        buy.Add("buyer", (TermSchema)o.GetSchema(BasicOntology.aid));
        var owns = new PredicateSchema("owns");
        owns.Add("owner", o.GetSchema(BasicOntology.aid));
        owns.Add("item", item);
        // Only book and buy get classes; item, cart and owns have schemas alone, which is why the
        // descriptor test finds a null Class for item.
        o.Add(item); o.Add(book, typeof(Book)); o.Add(cart); o.Add(buy, typeof(Buy)); o.Add(owns);
        return o;
    }

    /// <summary>
    /// Because the schema is chosen by the descriptor's type name, a predicate named buy is judged
    /// against buy's schema and fails it.
    /// </summary>
    static void Check(Ontology o, AbsObject a) { o.GetSchema(a.GetTypeName()).Validate(a, o); }

    /// <summary>
    /// The 12 here is what the unit-price assert reads back.
    /// </summary>
    static Book Novel() { return new Book { Name = "Emma", Unit_price = 12, Isbn = "123" }; }

    [Fact]
    public void OntologyHoldsSchemasAndClassesThroughItsBase()
    {
        var o = Shop();
        // Lookup ignores case, so BOOK finds the book schema.
        ObjectSchema book = o.GetSchema("BOOK");
        Assert.Equal(new[] { "name", "unit-price", "isbn" }, book.GetNames());
        Assert.True(book.ContainsSlot("name"));
        Assert.False(book.IsMandatory("unit-price"));
        Assert.IsType<PrimitiveSchema>(book.GetSchema("isbn"));
        Assert.Equal(2, o.GetSchema("cart").GetFacets("items").Length);
        Assert.Equal(typeof(Book), o.GetClassForElement("book"));
        Assert.Equal(typeof(AID), o.GetClassForElement("agent-identifier"));
        Assert.Null(o.GetSchema("nothing"));
        // performative schemas come from the base, through an Ontology reference too
        Assert.Equal("INFORM", o.GetSchema("INFORM").GetTypeName());
        Assert.Throws<OntologyException>(() => book.Add("isbn", book)); // slots cannot be redefined
        Assert.Throws<OntologyException>(() => o.GetSchema("item").AddFacet("none", new CardinalityFacet(0, 1)));
    }

    [Fact]
    public void FromObjectGivesAbstractDescriptors()
    {
        var o = Shop();
        // An int maps to the integer type.
        Assert.Equal("integer", o.FromObject(5).GetTypeName());
        Assert.Equal(2.5, ((AbsPrimitive)o.FromObject(2.5)).GetDouble());
        Assert.Equal(new byte[] { 1 }, ((AbsPrimitive)o.FromObject(new byte[] { 1 })).GetByteSequence());
        Assert.True(((AbsPrimitive)o.FromObject(true)).GetBoolean());
        // An ArrayList becomes a sequence, and the long 7 in it stays a long.
        var list = (AbsAggregate)o.FromObject(new ArrayList { "a", 7L });
        Assert.Equal("sequence", list.GetTypeName());
        Assert.Equal(7L, ((AbsPrimitive)list.getElement(1)).GetLong());

        // The AID descriptor's resolvers slot ends up holding one nested agent-identifier.
        var me = new AID("me", "hap"); me.Addresses.Add("tcp://h:1"); me.Resolvers.Add(new AID("r", "hap"));
        var aid = (AbsConcept)o.FromObject(me);
        Assert.Equal("me", aid.GetString(BasicOntology.aid_name));
        Assert.Equal(1, ((AbsAggregate)aid.GetAbsObject(BasicOntology.aid_resolvers)).Size());

        var book = (AbsConcept)o.FromObject(Novel());
        Assert.Equal("book", book.GetTypeName());
        Assert.Equal(12, book.GetInteger("unit-price"));
        Check(o, book);
        var buy = (AbsAgentAction)o.FromObject(new Buy { Item = Novel(), Buyer = me });
        Assert.Equal("Emma", ((AbsConcept)buy.GetAbsTerm("item")).GetString("name"));
        Check(o, buy);

        var act = new SL0.Action(me, Novel());
        var done = (AbsPredicate)o.FromObject(new SL0.Done(act));
        var did = (AbsAgentAction)done.GetAbsObject(BasicOntology.done_action);
        // The action slot takes the book concept, and Check still passes.
        Assert.Equal("book", did.GetAbsTerm(BasicOntology.action_action).GetTypeName());
        Check(o, done);
        var result = (AbsPredicate)o.FromObject(new SL0.Result(act, "ok"));
        Assert.Equal("ok", result.GetString(BasicOntology.result_value));
        var eq = (AbsPredicate)o.FromObject(new SL0.Equals(1, "a"));
        Assert.Equal("a", eq.GetString(BasicOntology.equals_right));
        Assert.Equal("true", o.FromObject(new SL0.TrueProposition()).GetTypeName());
        Assert.Equal("false", o.FromObject(new SL0.FalseProposition()).GetTypeName());
        // A ContentElementList becomes one descriptor that is validated as a whole.
        var content = new ContentElementList(); content.Add(new SL0.TrueProposition());
        Check(o, o.FromObject(content));
        // An object array has no mapping, so FromObject throws.
        Assert.Throws<OntologyException>(() => o.FromObject(new object[0]));
    }

    [Fact]
    public void FromObjectTakesCollectionsConditionsAndOwnAggregates()
    {
        var o = Shop();
        var club = new ConceptSchema("club");
        // Tags are typed string_collection; members get no type and fall back to sequence, as the
        // assert below shows.
        club.Add("tags", (TermSchema)o.GetSchema(BasicOntology.BO_string), 0, ObjectSchema.unlimited, BasicOntology.string_collection);
        club.Add("members", (TermSchema)o.GetSchema(BasicOntology.aid), 0, ObjectSchema.unlimited);
        o.Add(club, typeof(Club));
        o.Add(new AggregateSchema("shelf"), typeof(Shelf));

        // A List<string> maps to string_collection, the same type the tags slot names.
        var tags = (AbsAggregate)o.FromObject(new System.Collections.Generic.List<string> { "x", "y" });
        Assert.Equal(BasicOntology.string_collection, tags.GetTypeName());
        Assert.Equal("y", ((AbsPrimitive)tags.getElement(1)).GetString());

        var members = new AIDCollection(); members.Add(new AID("ann", "h")); members.Add(new AID("bob", "h"));
        var abs = (AbsConcept)o.FromObject(new Club { Tags = new System.Collections.Generic.List<string> { "z" }, Members = members });
        var held = (AbsAggregate)abs.GetAbsObject("members");
        Assert.Equal(BasicOntology.sequence, held.GetTypeName());
        Assert.Equal("bob", ((AbsConcept)held.getElement(1)).GetString(BasicOntology.aid_name));
        Assert.Equal(1, ((AbsAggregate)abs.GetAbsObject("tags")).Size());
        Check(o, abs);

        var me = new AID("me", "hap");
        // The Condition property fills done's condition slot with the true proposition.
        var done = (AbsPredicate)o.FromObject(new SL0.Done(new SL0.Action(me, Novel())) { Condition = new SL0.TrueProposition() });
        Assert.Equal("true", done.GetAbsObject(BasicOntology.done_condition).GetTypeName());
        Check(o, done);

        var shelf = (AbsAggregate)o.FromObject(new Shelf { Novel(), Novel() });
        Assert.Equal("shelf", shelf.GetTypeName());
        Assert.Equal(2, shelf.Size());
        Assert.Equal("Emma", ((AbsConcept)shelf.getElement(0)).GetString("name"));
        Check(o, shelf);
    }

    [Fact]
    public void DescriptorsBuiltByHandReadBack()
    {
        var c = new AbsConcept("item");
        c.SetAttribute("name", "pen");
        c.SetAttribute("name", "ink"); // the last value set wins
        c.SetAttribute("unit-price", 3);
        c.SetAttribute("when", new DateTime(2020, 1, 2));
        // Setting a null string stores nothing, so note is missing from GetNames and reads back as
        // null.
        c.SetAttribute("note", (string)null);
        Assert.Equal(new[] { "name", "unit-price", "when" }, c.GetNames().OrderBy(n => n));
        Assert.Equal("ink", c.GetString("name"));
        // The integer 3 reads back through GetFloat as 3f.
        Assert.Equal(3f, c.GetFloat("unit-price"));
        Assert.Equal(2, c.GetDate("when").Day);
        Assert.Null(c.GetString("note"));

        var agg = new AbsAggregate(BasicOntology.sequence);
        agg.Add(c); agg.Add(AbsPrimitive.Wrap(1.5f));
        var a = new AbsAgentAction("buy");
        a.SetAttribute("item", c);
        a.SetAttribute("why", new AbsPredicate("owns"));
        var p = new AbsPredicate("owns");
        p.SetAttribute("items", agg);
        var l = new AbsContentElementList();
        l.Add(p); l.Add(new AbsPredicate("true"));
        Assert.Equal(2, l.Size());
        Assert.Same(agg, ((AbsPredicate)l.GetElement(0)).GetAbsTerm("items"));
        Assert.Same(c, a.GetAbsTerm("item"));
        Assert.Equal("owns", a.GetAbsObject("why").GetTypeName());
        Assert.Equal(1.5f, ((AbsPrimitive)((AbsAggregate)p.GetAbsTerm("items")).getElement(1)).GetFloat());
        Assert.Same(c, agg.GetAbsObject(agg.GetNames()[0]));  // elements by the names GetNames gives
        // UNNAMED1 names the second element, so setElement replaces 1.5 with 2.5; with only two
        // elements, UNNAMED2 has no match and throws.
        agg.setElement("UNNAMED1", AbsPrimitive.Wrap(2.5f));
        Assert.Equal(2.5f, ((AbsPrimitive)agg.getElement(1)).GetFloat());
        Assert.Throws<ValidationException>(() => agg.GetAbsObject("UNNAMED2"));
        // Wrapping a null string gives null, not an empty primitive.
        Assert.Null(AbsPrimitive.Wrap((string)null));
    }

    [Fact]
    public void ValidationRejectsWhatBreaksTheSchema()
    {
        var o = Shop();
        var item = new AbsConcept("item"); item.SetAttribute("name", "pen");
        Check(o, item);
        Assert.Throws<ValidationException>(() => Check(o, new AbsConcept("item")));   // mandatory name missing
        var wrong = new AbsConcept("item"); wrong.SetAttribute("name", "pen"); wrong.SetAttribute("unit-price", item);
        Assert.Throws<ValidationException>(() => Check(o, wrong));                     // concept in an integer slot
        wrong.SetAttribute("unit-price", "cheap");
        Assert.Throws<ValidationException>(() => Check(o, wrong));                     // string in an integer slot
        Assert.Throws<ValidationException>(() => Check(o, new AbsPredicate("buy")));  // not an agent action
        var plain = new AbsConcept("buy"); plain.SetAttribute("item", item); plain.SetAttribute("buyer", (AbsTerm)o.FromObject(new AID("me", "hap")));
        Assert.Throws<ValidationException>(() => Check(o, plain));                     // a concept, not an agent action
        // As an agent action schema, buy descends from the content element base.
        Assert.True(o.GetSchema("buy").DescendsFrom(ContentElementSchema.GetBaseSchema()));

        // Builds a cart whose items aggregate holds the given terms, so only the element count or
        // type varies.
        Func<AbsTerm[], AbsConcept> cart = items =>
        {
            var agg = new AbsAggregate(BasicOntology.sequence);
            foreach (var t in items) agg.Add(t);
            var c = new AbsConcept("cart"); c.SetAttribute("items", agg); return c;
        };
        // Three items meets the upper bound and passes; four and zero fall outside 1..3.
        Check(o, cart(new AbsTerm[] { item, item, item }));
        Assert.Throws<ValidationException>(() => Check(o, cart(new AbsTerm[] { item, item, item, item })));
        Assert.Throws<ValidationException>(() => Check(o, cart(new AbsTerm[0])));
        Assert.Throws<ValidationException>(() => Check(o, cart(new AbsTerm[] { AbsPrimitive.Wrap("pen") }))); // element type
    }

    [Fact]
    public void AclMessageBodyRoundTripsIntoItsAbstractForm()
    {
        var o = Shop();
        var msg = new ACLMessageBody(ACLMessageBody.QUERY_IF);
        // QUERY_IF is an integer; Performative holds its name, and GetPerformativeInteger maps
        // that name back to the integer.
        Assert.Equal(ACLMessageBody.QUERY_IF, ACLMessageBody.GetPerformativeInteger(msg.Performative));
        msg.Sender = "me"; msg.Reply_to = "you"; msg.Conversation_id = "c1"; msg.Content = "(x)";
        // The descriptor is named after the performative, in upper case with a dash.
        var abs = (AbsAgentAction)o.FromObject(msg);
        Assert.Equal("QUERY-IF", abs.GetTypeName());
        Assert.Equal("you", abs.GetString(BasicOntology.aclmsg_reply_to));
        Assert.Equal("c1", abs.GetString(BasicOntology.aclmsg_conversation_id));
        Assert.Equal("(x)", abs.GetString(BasicOntology.aclmsg_content));
        // Fields left unset, such as the language, leave their slots empty.
        Assert.Null(abs.GetAbsObject(BasicOntology.aclmsg_language));
        Check(o, abs);

        msg.Performative = "bogus";
        // A performative name that is not known gives a NOT-UNDERSTOOD descriptor.
        Assert.Equal("NOT-UNDERSTOOD", o.FromObject(msg).GetTypeName());
        var bad = new AbsAgentAction("INFORM"); bad.SetAttribute(BasicOntology.aclmsg_sender, "me");
        bad.SetAttribute(BasicOntology.aclmsg_in_reply_to, new AbsConcept("item"));
        Assert.Throws<ValidationException>(() => Check(o, bad));  // inherited dashed slot, wrong type
    }

    [Fact]
    public void OntologyDescriptorListsEntitiesWithSlots()
    {
        // Lists every entity the ontology reaches, grouped by kind, including BasicOntology's own
        // such as sequence, string and agent-identifier.
        var d = new OntologyDescriptor(Shop());
        // Single throws if a type name is missing from a group or listed twice in it.
        Func<ArrayList, string, EntityDescriptor> find = (l, n) => l.Cast<EntityDescriptor>().Single(e => e.TypeName == n);
        EntityDescriptor book = find(d.Concepts, "book");
        Assert.Equal(typeof(Book), book.Class);
        Assert.Equal(new[] { "name", "unit-price", "isbn" }, book.Slots.Cast<SlotDescriptor>().Select(s => s.Name));
        Assert.False(((SlotDescriptor)book.Slots[1]).Mandatory);
        // item was added without a class, so its Class is null.
        Assert.Null(find(d.Concepts, "item").Class);
        Assert.Equal(typeof(Buy), find(d.AgentActions, "buy").Class);
        Assert.Equal(2, find(d.Predicates, "owns").Slots.Count);
        // The base sequence type maps to ArrayList, matching what FromObject accepts for it.
        Assert.Equal(typeof(ArrayList), find(d.Aggregates, "sequence").Class);
        Assert.Equal(typeof(string), find(d.Primitives, "string").Class);
        Assert.Equal(3, find(d.Concepts, "agent-identifier").Slots.Count);
    }
}
