namespace AgentService.Platform.MTS
{
    /// <summary>
    /// Carries the conversation an event refers to
    /// </summary>
    public class ConversationArgs
    {
        private IConversation conversation;

        public IConversation Conversation
        {
            get { return conversation; }
        }

        /// <summary>
        /// The conversation may be null. It is stored as given.
        /// </summary>
        public ConversationArgs(IConversation conversation)
        {
            this.conversation = conversation;
        }
    }
}
