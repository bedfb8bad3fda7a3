/*
 * Static helpers that turn collections, AIDs, content element lists and ACL message bodies into
 * abstract ontology objects, and that set one attribute on an abstract object according to its
 * kind. Collection helpers pass each element through the ontology's FromObject and add the result
 * to an aggregate. AIDs are built field by field, resolvers included. Each helper turns any
 * failure into a ValidationException, so callers see a single exception type.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

using AgentService.Platform.AMS;
using AgentService.Ontology.Interfaces;
using AgentService.Ontology.SL0;
using AgentService.Ontology.Validation;

namespace AgentService.Ontology.Schema.Abstract {
	public class AbsHelper {
    public static AbsAggregate ExternaliseList(ArrayList obj, Ontology onto, String AggregateType) {
      AbsAggregate abs = new AbsAggregate(AggregateType);
			/*--------------------------------
			In this case is an ArrayList
			--------------------------------*/
      try {
        // An element that FromObject rejects, an element that is not an AbsTerm, and a null list
        // all end in the same ValidationException naming the aggregate type. The original cause is
        // dropped.
        for (int i = 0; i < obj.Count; ++i)
          abs.Add((AbsTerm)onto.FromObject(obj[i]));
      }
      catch {
        throw new ValidationException("Non term object in the aggregate "+ AggregateType);
      }
      return abs;
    }

		public static AbsAggregate ExternaliseStringCollection(List<String> obj, Ontology onto, String AggregateType) {
      AbsAggregate abs = new AbsAggregate(AggregateType);
			/*--------------------------------
			In this case is an String Collection
			--------------------------------*/
			try {
        for (int i = 0; i < obj.Count; ++i)
          abs.Add((AbsTerm)onto.FromObject(obj[i]));
      }
      catch {
        throw new ValidationException("Non term object in aggregate " + AggregateType);
      }
			return abs;
		}

    public static AbsAggregate ExternaliseAIDCollection(AIDCollection obj, Ontology onto, String AggregateType) {
      AbsAggregate abs = new AbsAggregate(AggregateType);
		/*--------------------------------
			In this case is an AID Collection
			--------------------------------*/
      try {
        for (int i = 0; i < obj.Count; i++)
            abs.Add((AbsTerm)onto.FromObject(obj[i]));
      }
      catch {
        throw new ValidationException("Non term object in aggregate "+AggregateType);
      }
      return abs;
    }

    public static AbsConcept ExternaliseAID(AID obj) {
      try {
        // Name, addresses and resolvers are the three attributes set; addresses become wrapped
        // string primitives in a string collection.
        AbsConcept abs = new AbsConcept( BasicOntology.aid );
        abs.SetAttribute( BasicOntology.aid_name, obj.Name );
        AbsAggregate addrSet = new AbsAggregate(BasicOntology.string_collection);
				foreach (String address in obj.Addresses)
          addrSet.Add(AbsPrimitive.Wrap(address));
        abs.SetAttribute(BasicOntology.aid_addresses, addrSet);
       
        AbsAggregate resSet = new AbsAggregate(BasicOntology.sequence);
        System.Collections.IEnumerator it = obj.Resolvers.GetEnumerator();

				while (it.MoveNext())
				{
					AID resolverAID = (AID)it.Current;
					// Resolvers are externalised recursively, so each resolver's own resolvers
					// nest inside its concept. An inner error is wrapped again at each level.
					resSet.Add(ExternaliseAID(resolverAID));

				}
				abs.SetAttribute(BasicOntology.aid_resolvers, resSet);
        return abs;
      }
      catch ( Exception e ) {
        throw new ValidationException( "An error occurs during the externalisation of an AID: "+e.ToString() );
      }
    }

    public static AbsContentElementList ExternaliseContentElementList(AgentService.Ontology.Interfaces.ContentElementList obj, Ontology onto) {
      AbsContentElementList abs = new AbsContentElementList();
			/*--------------------------------
			In this case is an ArrayList
			--------------------------------*/
      try {
        // Elements are read by index from 0 to Size() minus one, and each result must be an
        // AbsContentElement.
        for (int i = 0; i < obj.Size(); ++i)
          abs.Add((AbsContentElement)onto.FromObject(obj.GetElement(i)));
      }
      catch {
        throw new ValidationException("Non contentElement object in contentElement list");
      }
      return abs;
    }

    /// <summary>
    /// Performative is read as a name, case-insensitively; an unknown name becomes NOT-UNDERSTOOD.
    /// A null Performative or Content ends up as a ValidationException.
    /// </summary>
    public static AbsAgentAction ExternaliseACLMessageBody(ACLMessageBody obj, Ontology onto) {
      try {
        // The performative goes to an integer and back to a string, so the action's type name is
        // the canonical performative string rather than the caller's spelling.
        AbsAgentAction abs = new AbsAgentAction( ACLMessageBody.GetPerfomativeString(ACLMessageBody.GetPerformativeInteger(obj.Performative)) );
        abs.SetAttribute( BasicOntology.aclmsg_sender, obj.Sender );
        abs.SetAttribute( BasicOntology.aclmsg_reply_to, obj.Reply_to );
        abs.SetAttribute( BasicOntology.aclmsg_receivers, obj.Receivers );
        abs.SetAttribute( BasicOntology.aclmsg_language, obj.Language );
        abs.SetAttribute( BasicOntology.aclmsg_ontology, obj.Ontology );
        abs.SetAttribute( BasicOntology.aclmsg_protocol, obj.Protocol );
        abs.SetAttribute( BasicOntology.aclmsg_in_reply_to, obj.In_reply_to );
        abs.SetAttribute( BasicOntology.aclmsg_reply_with, obj.Reply_with );
        abs.SetAttribute( BasicOntology.aclmsg_conversation_id, obj.Conversation_id );
        abs.SetAttribute( BasicOntology.aclmsg_reply_by, obj.Reply_by );
        abs.SetAttribute( BasicOntology.aclmsg_content, obj.Content.ToString() );
        abs.SetAttribute( BasicOntology.aclmsg_encoding, obj.Encoding );

        return abs;
      }
      catch {
        // The catch drops the cause, so missing content and a bad field give the same message.
        throw new ValidationException("An error occurs externalising ACLMessage");
      }

    }

    public static void SetAttribute(AbsObject abs, String attrName, AbsObject attrValue) {
      try {
        // AbsAgentAction is tested before AbsConcept because it is a subclass. An agent action
        // accepts a term or a predicate, while a plain concept accepts only a term.
        if ( abs is AbsAgentAction ) {
          if ( attrValue is AbsTerm ) { 
            ((AbsAgentAction)abs).SetAttribute( attrName, (AbsTerm)attrValue );
            return;
          }
          if ( attrValue is AbsPredicate ) {
            ((AbsAgentAction)abs).SetAttribute( attrName, (AbsPredicate)attrValue );
            return;
          }
        }
        // An agent action whose value is neither a term nor a predicate also reaches this test and
        // fails it. It then skips the else-if chain and falls through to the type error.
        if ( abs is AbsConcept ) {
          if ( attrValue is AbsTerm ) {
            ((AbsConcept)abs).SetAttribute( attrName, (AbsTerm)attrValue );
            return;
          }
        }
        else if ( abs is AbsPredicate ) {
          ((AbsPredicate)abs).SetAttribute( attrName, attrValue );
          return;
        }
        else if ( abs is AbsIRE ) {
          // Attribute names are compared case-insensitively against the schema names; an IRE takes
          // only its variable or its proposition.
          if (attrValue is AbsVariable && attrName.ToLower().Equals(IRESchema.variable.ToLower())) {
            ((AbsIRE)abs).SetVariable((AbsVariable)attrValue);
            return;
          }
          else if (attrValue is AbsPredicate && attrName.ToLower().Equals(IRESchema.proposition.ToLower())) {
            ((AbsIRE)abs).SetProposition((AbsPredicate)attrValue);
            return;
          }
        }
        else if ( abs is AbsVariable ) {
          // A variable takes only its name or its value type, each given as a primitive and stored
          // as its string.
          if ( attrValue is AbsPrimitive && attrName.ToLower().Equals( VariableSchema.name.ToLower() ) ) {
            ((AbsVariable)abs).SetName(((AbsPrimitive)attrValue).GetString());
            return;
          }
          else if ( attrValue is AbsPrimitive && attrName.ToLower().Equals( VariableSchema.value_type.ToLower() ) ) {
            ((AbsVariable)abs).SetType(((AbsPrimitive)attrValue).GetString());
            return;
          }
        }
        // Reached when no branch matched. A null attrValue fails here on GetType, and the catch
        // also turns that into a ValidationException.
        throw new OntologyException("!Type incompatibility: attribute "+attrName+" of "+abs+" is of type "+attrValue.GetType().ToString() );
      }
      catch ( Exception e ) {
        throw new ValidationException( e.ToString() );
      }
    }
	}
}
