/*
 * Defines the states a conversation passes through, its status codes and the contract for talking
 * with one peer: accept or reject, signal codes, send, receive, peek or wait for messages, then
 * close.
 */
using System;
using AgentService.Platform.AMS;

namespace AgentService.Platform.MTS
{
	public enum ConversationState
	{
		Requesting,
		Incoming,
		Accepted,
		Rejected,
		Active,
		Closing,
		Closed,
		Invalid
	}

	/// <summary>
	/// Each non-Ok code takes its own bit (1, 2, 4, 8, 16, 32), so codes can be ORed; for example,
	/// Busy|InternalError is 0x0005.
	/// </summary>
	public enum ConversationStatusCode
	{
		Ok=0x0000,
		Busy=0x0001,
		TooManyConversations=0x0002,
		InternalError=0x0004,
		OntologyNotSupported=0x0008,
		NotUnderstood=0x0010,
		Other=0x0020
	}


	/// <summary>
	/// This interface provides basic communication mechanism with a peer
	/// </summary>
	public interface IConversation
	{
		String ConvId{get;}
		ConversationState State{get;}
		ConversationStatusCode StatusCode{get;}
		AID Peer{get;}
		bool WaitForAck(TimeSpan timeout);
		void Accept();
		void Reject();
		void Reject(ConversationStatusCode code);
		void Signal(ConversationStatusCode code);
		bool HasMessages();
		bool SendMessage(MessageBody content);
		AgentMessage ReceiveMessage();
		AgentMessage PeekMessage();
		AgentMessage WaitForMessage();
		void Close();
		void Close(ConversationStatusCode code);
	}
}
