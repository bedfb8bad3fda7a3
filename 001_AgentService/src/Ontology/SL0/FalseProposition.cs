using System;

namespace AgentService.Ontology.SL0
{
    /// <summary>
    /// This class represents the proposition False
    /// </summary>
    [Serializable]
    public class FalseProposition : Interfaces.Predicate, Interfaces.ContentElement
	{
        /// <summary>
        /// Creates a new FalseProposition.
        /// </summary>
        public FalseProposition() 
        {
		}
	}
}
