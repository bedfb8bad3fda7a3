/*
 * Read-only access for commands to the platform's modules, services, state and description.
 */
namespace AgentService.Platform
{
	public interface ICommandContext
	{
		IModuleController Modules { get; }
		IServiceController Services { get; }
		PlatformState PlatformState { get; }
		IPlatformDescription PlatformDescription { get; }
	}
}
