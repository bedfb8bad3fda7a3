using AgentService.Ontology.Schema.Abstract;

namespace AgentService.Ontology.Schema
{
    /// <summary>
    /// The Facet interface.
    /// </summary>
    public interface Facet
    {
        /// <summary>
        /// Returns nothing, so a rejected value can only be reported by throwing.
        /// </summary>
        void Validate(AbsObject val, Ontology onto);
    }
}
