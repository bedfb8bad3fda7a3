/*
 * Describes a module failure by code, originating module, exception, description and messages.
 */
using System;

namespace AgentService.Platform.Modules
{
	public interface IModuleError
	{
		int Code { get; }
		IModuleInfo OriginatingModule { get; }
		Exception Exception { get; }
		String Description { get; }
		String[] Messages { get; }
	}
}
