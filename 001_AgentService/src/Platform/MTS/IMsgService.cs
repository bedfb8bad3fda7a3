using AgentService.Platform;
using AgentService.Platform.AMS;
using AgentService.Ontology;

namespace AgentService.Platform.MTS
{
	/// <summary>
	/// Expose the message transport service to the outside (e.g., the platform)
	/// </summary>
	public interface IMsgService
	{
		/// <summary>
		/// Raised when a peer opens a conversation with this agent.
		/// </summary>
		event ConversationDelegate OnIncomingConversation;

		//open a basic (just message body) conversation
		IConversation OpenConversation(AID to);

		//open a ontological non-negotiated conversation
		IOntologicalConversation OpenConversation(AID to, Ontology.Ontology onto);

		/// <summary>
		/// Lets a caller check for a waiting message before calling ReceiveMessage, which returns
		/// null when the queue is empty.
		/// </summary>
		bool HasMessages();

		//to send an agent message
		//return false if failed.
		bool SendMessage(AgentMessage message);

		/// <summary>
		/// Retrieve the head message in the incoming queue of the agent and remove it.
		/// </summary>
		/// <returns>An AgentMessage if the queue is not empty, otherwise null.</returns>
		AgentMessage ReceiveMessage();

		/// <summary>
		/// Returns the head message without removing it from the queue.
		/// </summary>
		AgentMessage PeekMessage();

		/// <summary>
		/// Blocks until a message is available.
		/// </summary>
		AgentMessage WaitForMessage();

		/// <summary>
		/// Get all messages in the pile
		/// </summary>
		/// <param name="bRemove">Set true if you want to remove the messages from the pile.
		/// Otherwise, retains the messages in the pile</param>
		AgentMessageCollection GetAllMessages(bool bRemove);

		/// <summary>
		/// Get a queue of filtered messages
		/// </summary>
		AgentMessageCollection ReceiveMessage(MessageFilter filter, bool blocking);

		/// <summary>
		/// Remove a message (cancle all queued tasks here) from the pile
		/// </summary>
		bool RemoveMessage(AgentMessage message);
	}
}
