/*
 * Content predicate holding an action concept and an optional condition predicate, both settable
 * after construction.
 */
using System;

namespace AgentService.Ontology.SL0 {
	[Serializable]
	public class Done : AgentService.Ontology.Interfaces.Predicate, AgentService.Ontology.Interfaces.ContentElement {

    private AgentService.Ontology.Interfaces.Concept action;
    private AgentService.Ontology.Interfaces.Predicate condition;

    public AgentService.Ontology.Interfaces.Concept Action {
			get {
        return action;
      }
			set {
        action = value;
      }
		}

		public AgentService.Ontology.Interfaces.Predicate Condition {
			get {
        return condition;
      }
			set {
        condition = value;
      }
		}

		public Done() {
      action    = null;
      condition = null;
    }

		/// <summary>
		/// Only the action is given; the condition keeps its default null.
		/// </summary>
		public Done(AgentService.Ontology.Interfaces.Concept action) {
      this.Action = action;
    }
	}
}
