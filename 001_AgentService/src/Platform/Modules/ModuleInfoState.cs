/*
 * Module lifecycle values; New is zero, so it is also the default value.
 */
namespace AgentService.Platform.Modules
{
	public enum ModuleInfoState
	{
		New		=	0,
		Installed	=	1,
		Removed		=	2
	}
}
