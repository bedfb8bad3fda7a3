/*
 * Read-only description of one platform module, including its lifecycle state and category.
 */
using System;

namespace AgentService.Platform.Modules
{
	public interface IModuleInfo
	{
		String Key { get; }
		ModuleInfoState State { get; }
		String FullTypeName { get; }
		String AssemblyName { get; }
		String ConfigFile { get; }		
		ModuleCategory Category { get; }
		String Name { get; }
		String Description { get; }
	}
}
