/*
 * Carries an exception as event data: the constructor stores only the error, and the Error
 * property reads it back.
 */
#region Using directives

using System;

#endregion

namespace AgentService.Interop
{
	public class PlatformChannelEventArgs
	{
		#region Fields

		private Exception error;
		private IPlatformChannel channel;

		#endregion

		#region Data members

		public Exception Error
		{
			get { return error; }
		}

		public IPlatformChannel Channel
		{
			get { return channel; }
		}

		#endregion

		#region Constructors

		public PlatformChannelEventArgs(Exception error)
		{
			this.error = error;
		}

		#endregion
	}
}
