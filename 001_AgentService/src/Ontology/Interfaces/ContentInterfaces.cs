namespace AgentService.Ontology.Interfaces
{
	/// <summary>Marks a class whose instances can fill a slot of an ontology element.</summary>
	public interface Term {}

	/// <summary>An entity of the domain; every concept is a term.</summary>
	public interface Concept : Term {}

	/// <summary>Marks what can be the content of a message.</summary>
	public interface ContentElement {}

	/// <summary>An action an agent can be asked to perform: a concept that can also be content.</summary>
	public interface AgentAction : Concept, ContentElement {}

	/// <summary>A statement about the domain that is true or false.</summary>
	public interface Predicate : ContentElement {}

	/// <summary>An identifying referential expression: a query for what satisfies a proposition.</summary>
	public interface IRE : ContentElement {}
}
