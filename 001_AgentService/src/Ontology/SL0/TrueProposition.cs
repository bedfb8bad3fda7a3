using System;

namespace AgentService.Ontology.SL0
{
    /// <summary>
    /// This class represents the proposition True
    /// </summary>
    [Serializable]
    public class TrueProposition : Interfaces.Predicate, Interfaces.ContentElement
	{
	}
}
