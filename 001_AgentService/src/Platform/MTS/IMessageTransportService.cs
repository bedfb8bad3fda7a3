using AgentService.Ontology;
using AgentService.Platform.AMS;


namespace AgentService.Platform.MTS
{
    /// <summary>
    /// an event that describes the arrived messages to be dispatched
    /// </summary>
    public delegate void NewMessagesHandler(IConversation conversation);	



    /// <summary>
    /// Message Transport Service Interface managed by the Platform
    /// </summary>
    public interface IMessageTransportService
    {
        /// <summary>
        /// Every time an agent sends a message this method is called, and the MTS
        /// is in charge of routing the message to the receiver(s) platform services, or requesting to other instances of Message Transport Service
        /// </summary>
        /// <param name="message">message to be delivered</param>
        /// <param name="to">The destination agent, or multiple recipients </param>
        void SendMessage(AgentMessage message, AID sender, AIDCollection to);
    }
}
