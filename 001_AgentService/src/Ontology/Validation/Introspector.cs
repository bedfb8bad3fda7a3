/*
 * Contract for turning a runtime object into an AbsObject, given its schema, its type and a
 * reference ontology.
 */
using System;
using AgentService.Ontology.Schema;
using AgentService.Ontology.Schema.Abstract;

namespace AgentService.Ontology.Validation
{
	public interface Introspector
	{
		AbsObject Externalise(Object obj, ObjectSchema schema, Type Class, Ontology referenceOnto);
	}
}
