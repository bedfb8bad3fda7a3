/*
 * Read-only identity of a platform: its name, capability flags and transport profile.
 */
using System;
using AgentService.Platform.AMS;

namespace AgentService.Platform
{
	public interface IPlatformDescription
	{
		String Name{get;}
		bool Dynamic{get;}
		bool Mobile{get;}
		String TransportProfile{get;}
	}
}
