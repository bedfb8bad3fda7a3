using System;
using AgentService.Platform.AMS;
using AgentService.Platform.DF;
using AgentService.Platform.MTS;

namespace AgentService.Platform
{
	/// <summary>
	/// A set of management API, for entities like AMS and DF.
	/// </summary>
	/// <remarks>The logic to implement the semantics, such as interaction between
	/// individual agents, is overall left stated in the modtract layer.</remarks>
	public interface IServiceController
	{
		//--For AMS---
		AID[] GetRegisteredAgents();

		//don't activate agent immediately
		AID CreateAgent(String type,String name,String config,bool bPersist);

		//domain: share same AppDomain or not
		AID CreateAgent(String type, String name, String config, bool bPersist, bool bDomain);

		//specific domain
		AID CreateAgent(String type, String name, String config, bool bPersist, String domainName);

		//activate, suspend, and wake up agents
		void ActivateAgent(params AID[] aids);
		/// <summary>
		/// The bulk operations act on every registered agent, so there is no need to list their
		/// AIDs.
		/// </summary>
		void ActivateAllAgents();
		/// <summary>
		/// Blocks the caller until the agents finish.
		/// </summary>
		void WaitForAllAgents();
		/// <summary>
		/// Each bool return reports the outcome for all the AIDs passed together, not one result
		/// per agent.
		/// </summary>
		bool KillAgent(params AID[] aids);
		void KillEmAll();
		bool SuspendAgent(params AID[] aids);
		void SuspendAllAgents();
		bool WakeUpAgent(params AID[] aids);
		void WakeUpAllAgents();

		/// <summary>
		/// Get the description of an agent on the same platform
		/// </summary>
		/// <param name="aid">The AID</param>
		/// <returns>The description if exists, otherwise null</returns>
		AgentDescription GetAgentDescription(AID aid);

		/// <summary>
		/// Search agents using a specified pattern
		/// </summary>
		/// <param name="pattern">A string pattern</param>
		/// <returns>An array description</returns>
		AgentDescription[] SearchAgent(String pattern);

		/// <summary>
		/// Search one and only one agent matched a name
		/// </summary>
		/// <param name="name">the name</param>
		/// <returns>the description, otherwise null</returns>
		/// <exception cref="NotSupportedException">if there are multiple matched entries</exception>
		AgentDescription SearchExactAgent(String name);



		//---DF service---
		DFAgentDescription[] SearchAgent(ServiceDescription sd);
		/// <summary>
		/// The constraints limit a directory search, for example through SearchMethod, to this
		/// platform, other platforms, or both.
		/// </summary>
		DFAgentDescription[] SearchAgent(ServiceDescription sd, SearchConstraints constraint);
		/// <summary>
		/// Register adds a new directory entry. Edit changes an entry that already exists.
		/// </summary>
		void Register(DFAgentDescription description);
		void Edit(DFAgentDescription description);

		/// <summary>
		/// Deregister takes an AID because the entry is keyed by the agent.
		/// </summary>
		void Deregister(AID aid);

		//---MTP services---
		/// <summary>
		/// Expose the message transport service to the outside (the platform)
		/// </summary>
		/// <param name="clientId">The address of the transport mechanism</param>
		/// <returns>An agent message transport service client</returns>
		/// <remarks>The implementation may choose to support a dynamics count of
		/// transport services</remarks>
		IMsgService GetMsgClient(String clientId);

		/// <summary>
		/// Examine messages the dynamic agent received/sent
		/// </summary>		
		/// <remarks>You can apply a filter to messages</remarks>
		/// <param name="aid">AID of the agent</param>
		/// <param name="filter">the filter</param>
		/// <returns>The collection of the filtered messages</returns>
		AgentMessageCollection FilterMessage(AID aid, MessageFilter filter);

		/// <summary>
		/// Clears all messages of all agent
		/// </summary>
		void ClearAllMessages();

		/// <summary>
		/// Clears all messages of a specific agent
		/// </summary>
		/// <param name="aid">the aid of the agent</param>
		/// <returns>returns true if the specified agent is in the system, otherwide false</returns>
		bool ClearAllMessages(AID aid);
	}
}
