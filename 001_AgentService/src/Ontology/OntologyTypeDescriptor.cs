using System;
using System.Runtime.Serialization;
using AgentService.Platform.Modules;

namespace AgentService.Ontology
{
	/// <summary>
	/// Names an ontology class, so that agents and services can state the ontologies they use.
	/// </summary>
	[Serializable, DataContract]
	public class OntologyTypeDescriptor : TypeDescriptor
	{
		public OntologyTypeDescriptor() {}

		public OntologyTypeDescriptor(Type ontologyType) : base(ontologyType) {}
	}
}
