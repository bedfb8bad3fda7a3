using System;

namespace AgentService.Ontology
{
	/// <summary>Raised when an ontology, a schema or a descriptor cannot be built, read or converted.</summary>
	[Serializable]
	public class OntologyException : Exception
	{
		public OntologyException(string message) : base(message) {}
	}
}
