using System;
using System.Reflection;
using AgentService.Platform.Modules;
using AgentService.Platform.AMS;
using AgentService.Platform.MTS;


namespace AgentService.Platform
{
	/// <summary>
	/// Manages the platform's installed modules and the assemblies, agent templates, behaviours and
	/// knowledges it stores.
	/// </summary>
	public interface IModuleController
	{
		/// <summary>
		/// Retrieve information about the modules managed by the platform controller.
		/// </summary>
		/// <param name="bAdditional">If false, only retrieve information about those modules
		/// which are part of the core functions.</param>
		/// <returns>An array of IModuleInfo objects describing the modules managed by
		/// the platform.</returns>
		IModuleInfo[] GetInstalledModules(bool bAdditional);

		/// <summary>
		/// Get the assemblies referred by this platform
		/// </summary>
		/// <returns>An array of FullAssemblyName</returns>
		AssemblyName[] GetStoredAssemblies();

		/// <summary>
		/// Get the agent templates referred by this platform
		/// </summary>
		/// <returns>An array of AgentTemplateDescriptor</returns>
		AgentTemplateDescriptor[] GetStoredAgentTemplates();

		/// <summary>
		/// Get the behaviours referred by this platform
		/// </summary>
		/// <returns>An array of BehaviourDescriptor</returns>
		BehaviourDescriptor[] GetStoredBehaviours();

		/// <summary>
		/// Get the knowledges referred by this platform
		/// </summary>
		/// <returns>An array of KnowledgeDescriptor</returns>
		KnowledgeDescriptor[] GetStoredKnowledges();

		/// <summary>
		/// bReplaceIfExists decides whether an assembly already stored under the same identity is
		/// overwritten. Failure is reported through the returned IModuleError, not by its absence.
		/// </summary>
		IModuleError UpLoadAssembly(String asmPath, bool bReplaceIfExists);

		/// <summary>
		/// Removal is keyed by the same path string that was used to upload.
		/// </summary>
		IModuleError RemoveAssembly(String asmPath);

		/// <summary>
		/// Get log file of a spec. agent (dynamically created)
		/// </summary>
		/// <param name="aid">The AID of the agent</param>
		/// <returns>A string of full path of the log file</returns>
		String GetLogFile(AID aid);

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
