/*
 * Negative codes for module failures: an invalid state or an internal error.
 */
namespace AgentService.Platform.Modules
{
	public enum ModuleErrorCodes
	{
		InvalidState = -1,
		InternalError = -2,
	}
}
