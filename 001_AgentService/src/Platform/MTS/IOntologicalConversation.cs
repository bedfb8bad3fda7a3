using System;
using AgentService.Platform.AMS;
using AgentService.Ontology;
using AgentService.Ontology.Interfaces;

namespace AgentService.Platform.MTS
{
	/// <summary>
	/// client API for underline communication
	/// </summary>
	public interface IOntologicalConversation:IConversation
	{
		//using which ontology
		Ontology.Ontology TheOntology{get;}

		//in strict mode, any validation error will cancel the transmission
		bool Strict{get;set;}

		//record validation error
		String ValidationError{get;}

		//to send a query message
		bool SendQuery(IRE query);

		//to send a predicate message (with inform performative)
		bool SendPredicate(Predicate predicate);

		//specify the performative, which could be query-if/ref, reject-proposal...
		bool SendPredicate(Predicate predicate, Performative perf);

		//to send an action message
		bool SendAction(AgentAction action);

		//the action has been successfully done
		bool SendActionDone(AgentAction action, Predicate outcome);

		//the action could not be done but the agnet has a result
		bool SendActionResult(AgentAction action, Object result);

		//send an equal predicate, without any checking, for test only.
		bool SendEqualsPredicate(Object left, Object right);
	}
}
