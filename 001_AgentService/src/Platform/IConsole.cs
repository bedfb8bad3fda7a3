/*
 * One input reader and separate main, error and warning writers.
 */
using System.IO;

namespace AgentService.Platform
{
	public interface IConsole
	{
		TextReader Input { get; }
		TextWriter Main { get; }
		TextWriter Error { get; }
		TextWriter Warning { get; }
	}
}
