using System;
using AgentService.Ontology.Schema.Abstract;
using AgentService.Ontology.Interfaces;
using AgentService.Platform.AMS;

namespace AgentService.Ontology.SL0
{
	[Serializable()]
	public class Action:AgentAction 
	{

		private AID actor;
		private Concept act;

		// Constructors
		public Action():base() 
		{
			actor = null;
			act =null;
		}

		public Action(AID actor, Concept act) 
		{
			Act=act; Actor=actor;
		}

		// Property accessor
		public AID Actor 
		{
			get 
			{
				return actor;
			}
			set 
			{
				actor=value;
			}
		} 

		public Concept Act
		{
			get 
			{
				return act;
			}
			set 
			{
				act=value;
			}
		}


		/** 
		 * Store the actor and the action into a generic AbsObject.
		 * @throws OntologyException if the action cannot be externalised or the
		 * AbsObject does not correspond to an agent action.
		 */
		public void externalise(AbsObject abs, Ontology onto) 
		{
			try 
			{
				// abs must be an AbsAgentAction; anything else ends in the OntologyException
				// below.
				AbsAgentAction absA = (AbsAgentAction)abs;
				absA.SetAttribute(BasicOntology.action_actor  ,(AbsTerm)onto.FromObject(Actor));
				absA.SetAttribute(BasicOntology.action_action ,(AbsTerm)onto.FromObject(Act));
			}
			catch(Exception) 
			{
				// The original cause is dropped; only this fixed message reaches the caller.
				throw new OntologyException("Error externalising Action");
			}
		}
	}
}
