using System;
using System.IO;

namespace AgentService.Platform
{
	/// <summary>
	/// The application-level interface of the platform, for command entry.
	/// </summary>
	public interface IPlatformController:ICommandContext
	{
		/// <summary>
		/// Streams reach the console only after BindToInput or BindToOutputs has been called.
		/// </summary>
		IConsole Console{get;}

		//for command entry
		void StartPlatform();
		/// <summary>
		/// RunPlatform is separate from StartPlatform; the Starting state is distinct from the
		/// Running state.
		/// </summary>
		void RunPlatform();
		void StopPlatform();
		void RestartPlatform();
		/// <summary>
		/// ShutdownPlatform has its own state, ShuttingDown, apart from Stopping.
		/// </summary>
		void ShutdownPlatform();

		//for "kernel" objects to bind the platform to the standard TextReader & TextWriter
		void BindToInput(TextReader inputConsole);
		void BindToOutputs(TextWriter mainConsole, TextWriter errorConsole, TextWriter platformConsole);
		/// <summary>
		/// This overload adds a separate warning writer; the shorter overload takes no warning
		/// stream.
		/// </summary>
		void BindToOutputs(TextWriter mainConsole,TextWriter errorConsole,TextWriter warningConsole,TextWriter platformConsole);
	}
}
