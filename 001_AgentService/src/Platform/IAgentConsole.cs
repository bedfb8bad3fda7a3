/*
 * Sink for messages tagged with a source, optionally with format arguments.
 */
namespace AgentService.Platform
{
	public interface IAgentConsole
	{
		void AppendMessage(string source,string message,params object[] objects);
		void AppendMessage(string source,string message);
	}
}
