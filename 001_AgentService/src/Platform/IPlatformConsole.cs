/*
 * Console that adds plain message, error and warning writes, some taking format arguments, plus a
 * blackboard agent console.
 */
using System;

namespace AgentService.Platform
{
	public interface IPlatformConsole:IConsole
	{
		IAgentConsole BlackBoard { get; }
		void WriteLineMessage(String message);
		void WriteMessage(String message);
		void AppendMessage(String message);
		void WriteError(String message);
		void WriteError(String message, params Object[] args);
		void WriteWarning(String message);
		void WriteWarning(String message,params Object[] args);
	}
}
