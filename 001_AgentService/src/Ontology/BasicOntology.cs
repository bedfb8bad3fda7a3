/*
 * Builds one shared ontology of basic element names and schemas. It covers primitives,
 * collections, agent identifiers, ACL message bodies and the predicates true, false, done, result
 * and =, and it converts matching .NET objects into abstract descriptors. The static constructor
 * creates the single instance and fills it through Initialize, which registers each schema with
 * its .NET type in the base Ontology tables. FromObject maps known objects through a chain of type
 * tests and hands nested values back to the reference ontology. GetSchema builds a message schema
 * on demand for performative names that the tables lack.
 */
namespace AgentService.Ontology
{
    using AgentService.Ontology.Interfaces;
    using AgentService.Ontology.SL0;
    using AgentService.Ontology.Schema;
    using AgentService.Ontology.Schema.Abstract;
    using AgentService.Platform.AMS;
    using CompactFormatter;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using Action = AgentService.Ontology.SL0.Action;

    [Serializable]
    public class BasicOntology : Ontology
    {
        /// <summary>
        /// Set by the static constructor and returned by Instance.
        /// </summary>
        public static BasicOntology singletonBasicOntology;

        /// <summary>
        /// These element names serve as schema type names; Ontology.Add lowercases them as keys, so
        /// lookups by these names ignore case.
        /// </summary>
        public static readonly string sequence = "sequence";
        public static readonly string BO_set = "set";
        public static readonly string string_collection = "string_collection";
        public static readonly string aid = "agent-identifier";
        public static readonly string aid_name = "name";
        public static readonly string aid_addresses = "addresses";
        public static readonly string aid_resolvers = "resolvers";
        public static readonly string aclmsg = "fipa-acl-message";
        public static readonly string aclmsg_performative = "performative";
        public static readonly string aclmsg_sender = "sender";
        public static readonly string aclmsg_receivers = "receivers";
        public static readonly string aclmsg_reply_to = "reply-to";
        public static readonly string aclmsg_language = "language";
        public static readonly string aclmsg_ontology = "ontology";
        public static readonly string aclmsg_protocol = "protocol";
        public static readonly string aclmsg_in_reply_to = "in-reply-to";
        public static readonly string aclmsg_reply_with = "reply-with";
        public static readonly string aclmsg_conversation_id = "conversation-id";
        public static readonly string aclmsg_reply_by = "reply-by";
        public static readonly string aclmsg_content = "content";
        public static readonly string aclmsg_encoding = "encoding";
        public static readonly string true_proposition = "true";
        public static readonly string false_proposition = "false";
        public static readonly string done = "done";
        public static readonly string done_action = "action";
        public static readonly string done_condition = "condition";
        public static readonly string result = "result";
        public static readonly string result_action = "action";
        public static readonly string result_value = "value";
        /// <summary>
        /// result_items is the same string as result_value, so both name the one value attribute of
        /// the result predicate.
        /// </summary>
        public static readonly string result_items = result_value;
        /// <summary>
        /// action, done_action and result_action share the text "action", but only this one names a
        /// registered schema; the other two name attributes inside the done and result predicates,
        /// so they never meet in the element table.
        /// </summary>
        public static readonly string action = "action";
        public static readonly string action_actor = "actor";
        public static readonly string action_action = "accessType";
        public static readonly string equals = "=";
        public static readonly string equals_left = "left";
        public static readonly string equals_right = "right";
        public static readonly string BO_object = "object";
        public static readonly string BO_string = "string";
        public static readonly string BO_float = "float";
        public static readonly string integer = "integer";
        public static readonly string boolean = "boolean";
        public static readonly string BO_long = "long";
        public static readonly string date = "Date";
        public static readonly string byte_sequence = "BO_Byte-sequence";
        /// <summary>
        /// Reuses the base name declared by ContentElementListSchema rather than a literal of its
        /// own.
        /// </summary>
        public static readonly string content_element_list = ContentElementListSchema.base_name;
        public static readonly string content_element = "content_element";

        /// <summary>
        /// Runs once before the type is first used, so the instance is filled before any caller can
        /// reach it; an exception from Initialize surfaces as a TypeInitializationException.
        /// </summary>
        static BasicOntology()
        {
            singletonBasicOntology = new BasicOntology();
            singletonBasicOntology.Initialize();
        }

        /// <summary>
        /// Private, so the static constructor is the only creator; the (Ontology)null cast selects
        /// the single-base overload, which leaves the base list empty and uses a
        /// ReflectiveIntrospector.
        /// </summary>
        private BasicOntology() : base("BASIC_ONTOLOGY", (Ontology)null)
        {
        }

        public static BasicOntology Instance
        {
            get
            {
                return singletonBasicOntology;
            }
        }

        /// <summary>
        /// Order matters because later schemas fetch earlier ones through GetSchema: primitives go
        /// first, and agent-identifier must be registered before the action schema refers to it.
        /// Any failure, including a duplicate name rejected by the underlying Hashtable, is
        /// rethrown as an OntologyException carrying the original text.
        /// </summary>
        private void Initialize()
        {
            try
            {
                Add(new PrimitiveSchema(BO_string), typeof(string));
                Add(new PrimitiveSchema(BO_float), typeof(float));
                Add(new PrimitiveSchema(BO_object), typeof(object));
                Add(new PrimitiveSchema(integer), typeof(int));
                Add(new PrimitiveSchema(BO_long), typeof(long));
                Add(new PrimitiveSchema(boolean), typeof(bool));
                Add(new PrimitiveSchema(date), typeof(DateTime));
                Add(new PrimitiveSchema(byte_sequence), typeof(byte[]));
                
                Add(new ContentElementSchema(content_element), typeof(ContentElement));
                
                // sequence pairs with ArrayList and string_collection with List<string>;
                // FromObject uses the same pairing when externalising those types.
                Add(new AggregateSchema(sequence), typeof(ArrayList));
                Add(new AggregateSchema(string_collection), typeof(List<string>));
                Add(ContentElementListSchema.GetBaseSchema(), typeof(ContentElementList));
                
                ConceptSchema aidSchema = new ConceptSchema(aid);
                aidSchema.Add(aid_name, (TermSchema)GetSchema(BO_string));
                // Addresses take zero to ObjectSchema.unlimited string values, with the
                // string_collection name passed alongside the cardinality.
                aidSchema.Add(aid_addresses, (TermSchema)GetSchema(BO_string), 0, ObjectSchema.unlimited, string_collection);
                // The resolvers slot refers to aidSchema itself, so an identifier can list other
                // identifiers as resolvers, nested to any depth.
                aidSchema.Add(aid_resolvers, aidSchema, 0, ObjectSchema.unlimited);
                Add(aidSchema, typeof(AID));
                
                // Sender is the only mandatory slot, and every slot, receivers included, is typed
                // as a plain string.
                AgentActionSchema aclmsgSchema = new AgentActionSchema(aclmsg);
                aclmsgSchema.Add(aclmsg_sender, (PrimitiveSchema)GetSchema(BO_string), ObjectSchema.mandatory);
                aclmsgSchema.Add(aclmsg_receivers, (PrimitiveSchema)GetSchema(BO_string), ObjectSchema.optional);
                aclmsgSchema.Add(aclmsg_reply_to, (PrimitiveSchema)GetSchema(BO_string), ObjectSchema.optional);
                aclmsgSchema.Add(aclmsg_language, (PrimitiveSchema)GetSchema(BO_string), ObjectSchema.optional);
                aclmsgSchema.Add(aclmsg_ontology, (PrimitiveSchema)GetSchema(BO_string), ObjectSchema.optional);
                aclmsgSchema.Add(aclmsg_protocol, (PrimitiveSchema)GetSchema(BO_string), ObjectSchema.optional);
                aclmsgSchema.Add(aclmsg_in_reply_to, (PrimitiveSchema)GetSchema(BO_string), ObjectSchema.optional);
                aclmsgSchema.Add(aclmsg_reply_with, (PrimitiveSchema)GetSchema(BO_string), ObjectSchema.optional);
                aclmsgSchema.Add(aclmsg_conversation_id, (PrimitiveSchema)GetSchema(BO_string), ObjectSchema.optional);
                aclmsgSchema.Add(aclmsg_reply_by, (PrimitiveSchema)GetSchema(BO_string), ObjectSchema.optional);
                aclmsgSchema.Add(aclmsg_content, (PrimitiveSchema)GetSchema(BO_string), ObjectSchema.optional);
                aclmsgSchema.Add(aclmsg_encoding, (PrimitiveSchema)GetSchema(BO_string), ObjectSchema.optional);
                // This schema is also the super schema that CreateMsgSchema attaches to each
                // performative-named schema.
                Add(aclmsgSchema, typeof(ACLMessageBody));

                PredicateSchema trueSchema = new PredicateSchema(true_proposition);
                Add(trueSchema, typeof(TrueProposition));
                PredicateSchema falseSchema = new PredicateSchema(false_proposition);
                Add(falseSchema, typeof(FalseProposition));
                // Needs the agent-identifier schema registered above; the second slot accepts any
                // concept through the concept base schema.
                AgentActionSchema actionSchema = new AgentActionSchema(action);
                actionSchema.Add(action_actor, (TermSchema)GetSchema(aid));
                actionSchema.Add(action_action, (TermSchema)ConceptSchema.GetBaseSchema());
                Add(actionSchema, typeof(Action));
                PredicateSchema doneSchema = new PredicateSchema(done);
                // Done and Result accept any agent action through the base schema; the condition
                // on Done is optional, matching FromObject, which sets it only when present.
                doneSchema.Add(done_action, (AgentActionSchema)AgentActionSchema.GetBaseSchema());
                doneSchema.Add(done_condition, (PredicateSchema)PredicateSchema.GetBaseSchema(), ObjectSchema.optional);
                Add(doneSchema, typeof(Done));
                PredicateSchema resultSchema = new PredicateSchema(result);
                resultSchema.Add(result_action, (AgentActionSchema)AgentActionSchema.GetBaseSchema());
                resultSchema.Add(result_value, (TermSchema)TermSchema.GetBaseSchema());
                Add(resultSchema, typeof(Result));
                // Both sides of = take any term through the term base schema.
                PredicateSchema equalsSchema = new PredicateSchema(equals);
                equalsSchema.Add(equals_left, TermSchema.GetBaseSchema());
                equalsSchema.Add(equals_right, TermSchema.GetBaseSchema());
                Add(equalsSchema, typeof(Equals));
            }
            catch (Exception exception)
            {
                // ToString keeps the inner exception type and stack trace in the message, since no
                // inner exception is attached.
                throw new OntologyException(exception.ToString());
            }
        }

        /// <summary>
        /// Tests the runtime type in a fixed order, and the first match decides the result; null
        /// gives null. Nested parts of Done, Result and Equals go through referenceOnto.FromObject,
        /// so a domain ontology passed in can convert classes this one does not know.
        /// </summary>
        public override AbsObject FromObject(object obj, Ontology referenceOnto)
        {
            try
            {
                if (obj == null)
                {
                    return null;
                }
                // Primitives are wrapped directly, without consulting the schema tables.
                if (obj is string)
                {
                    return AbsPrimitive.Wrap((string)obj);
                }
                if (obj is bool)
                {
                    return AbsPrimitive.Wrap((bool)obj);
                }
                if (obj is int)
                {
                    return AbsPrimitive.Wrap((int)obj);
                }
                if (obj is long)
                {
                    return AbsPrimitive.Wrap((long)obj);
                }
                if (obj is float)
                {
                    return AbsPrimitive.Wrap((float)obj);
                }
                if (obj is double)
                {
                    return AbsPrimitive.Wrap((double)obj);
                }
                if (obj is DateTime)
                {
                    return AbsPrimitive.Wrap((DateTime)obj);
                }
                if (obj is byte[])
                {
                    return AbsPrimitive.Wrap((byte[])obj);
                }
                if (obj is ArrayList)
                {
                    return AbsHelper.ExternaliseList((ArrayList)obj, referenceOnto, sequence);
                }
                if (obj is List<string>)
                {
                    return AbsHelper.ExternaliseStringCollection((List<string>)obj, referenceOnto, string_collection);
                }
                // AIDCollection is externalised under the sequence name, the same aggregate name
                // used for ArrayList.
                if (obj is AIDCollection)
                {
                    return AbsHelper.ExternaliseAIDCollection((AIDCollection)obj, referenceOnto, sequence);
                }
                if (obj is AID)
                {
                    return AbsHelper.ExternaliseAID((AID)obj);
                }
                if (obj is ContentElementList)
                {
                    return AbsHelper.ExternaliseContentElementList((ContentElementList)obj, referenceOnto);
                }
                if (obj is TrueProposition)
                {
                    return new AbsPredicate(true_proposition);
                }
                if (obj is FalseProposition)
                {
                    return new AbsPredicate(false_proposition);
                }
                if (obj is Done)
                {
                    AbsPredicate predicate = new AbsPredicate(done);
                    // The cast expects the reference ontology to return an AbsAgentAction; any
                    // other result raises InvalidCastException, which escapes unwrapped because
                    // the catch below handles only OntologyException.
                    predicate.SetAttribute(done_action, (AbsAgentAction)referenceOnto.FromObject(((Done)obj).Action));
                    // The optional condition is set only when present, so a Done without one
                    // yields a predicate with just the action.
                    if (((Done)obj).Condition != null)
                    {
                        predicate.SetAttribute(done_condition, (AbsPredicate)referenceOnto.FromObject(((Done)obj).Condition));
                    }
                    return predicate;
                }
                if (obj is Result)
                {
                    AbsPredicate predicate = new AbsPredicate(result);
                    predicate.SetAttribute(result_action, (AbsAgentAction)referenceOnto.FromObject(((Result)obj).Action));
                    predicate.SetAttribute(result_value, (AbsTerm)referenceOnto.FromObject(((Result)obj).Value));
                    return predicate;
                }
                if (obj is Equals)
                {
                    AbsPredicate predicate = new AbsPredicate(equals);
                    predicate.SetAttribute(equals_left, (AbsTerm)referenceOnto.FromObject(((Equals)obj).Left));
                    predicate.SetAttribute(equals_right, (AbsTerm)referenceOnto.FromObject(((Equals)obj).Right));
                    return predicate;
                }
                if (obj is Action)
                {
                    // BasicOntology.action is qualified because the local variable named action
                    // hides the static field.
                    AbsAgentAction action = new AbsAgentAction(BasicOntology.action);
                    ((Action)obj).externalise(action, referenceOnto);
                    return action;
                }
                if (obj is ACLMessageBody)
                {
                    return AbsHelper.ExternaliseACLMessageBody((ACLMessageBody)obj, referenceOnto);
                }
                if (obj is ContentElementList)
                {
                    return AbsHelper.ExternaliseContentElementList((ContentElementList)obj, referenceOnto);
                }
                // No test matched; this exception is caught by the handler below and rethrown with
                // the type and ontology name repeated.
                throw new OntologyException("Schema for " + obj.GetType() + " not found in " + GetName());
            }
            catch (OntologyException exception)
            {
                throw new OntologyException("Schema for " + obj.GetType() + " not found in " + GetName() + " " + exception.ToString());
            }
        }

        /// <summary>
        /// Looks in this ontology's own tables first. If the name is unknown there and
        /// ACLMessageBody recognises it as a performative, any value but -1, it builds a new schema
        /// derived from fipa-acl-message. That schema is never stored, so each such lookup yields a
        /// new object.
        /// </summary>
        public override ObjectSchema GetSchema(string name)
        {
            try
            {
                ObjectSchema schema = base.GetSchema(name);
                if (schema == null)
                {
                    switch (ACLMessageBody.GetPerformativeInteger(name))
                    {
                        // -1 marks a name that is not a performative, so the null from the base
                        // lookup is returned.
                        case -1:
                            return schema;
                    }
                    schema = CreateMsgSchema(name);
                }
                return schema;
            }
            catch (Exception exception)
            {
                throw new OntologyException(exception.ToString());
            }
        }

        /// <summary>
        /// The performative name becomes the new schema's type name, and the fipa-acl-message
        /// schema is linked as its super schema.
        /// </summary>
        private ObjectSchema CreateMsgSchema(string performative)
        {
            try
            {
                AgentActionSchema schema = new AgentActionSchema(performative);
                // aclmsg is found in the tables, so this lookup never recurses back into
                // CreateMsgSchema.
                schema.AddSuperSchema((AgentActionSchema)GetSchema(aclmsg));
                return schema;
            }
            catch (Exception exception)
            {
                throw new OntologyException(exception.ToString());
            }
        }
    }
}
