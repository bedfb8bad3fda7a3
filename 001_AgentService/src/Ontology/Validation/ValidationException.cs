using System;

namespace AgentService.Ontology.Validation
{
	/// <summary>Raised when an abstract descriptor does not fit its schema.</summary>
	[Serializable]
	public class ValidationException : OntologyException
	{
		public ValidationException(string message) : base(message) {}
	}
}
