/*
 * Handler signature for conversation events, such as a message service's incoming conversations.
 */
using System;

namespace AgentService.Platform.MTS
{
	public delegate void ConversationDelegate(Object sender, ConversationArgs args);
}
