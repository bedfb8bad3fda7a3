/*
 * Abstract agent action that is also a concept, adding a predicate-valued attribute setter and a
 * cached type lookup.
 */
using System;

using AgentService.Ontology.Interfaces;
using AgentService.Ontology.Validation;

namespace AgentService.Ontology.Schema.Abstract {
	/// <summary>
	/// Summary description for AbsAgentAction.
	/// </summary>
	public class AbsAgentAction : AbsConcept, AgentAction {
		private static Type AbsAgentActionClass = null;

		public AbsAgentAction(String typeName) : base( typeName ) {}

		public void SetAttribute(String name, AbsPredicate val) {
			try{
				base.SetAttribute(name,val);
			}
			catch (Exception e){
				// Any base failure surfaces as a ValidationException carrying the original text.
				throw new ValidationException(e.ToString());
			}
		}

		public static new Type GetClass() {
			// The type is looked up once and kept in the static field for later calls.
			if( AbsAgentActionClass == null ) {
				try {
					AbsAgentActionClass = typeof(AbsAgentAction);
				}
				catch ( Exception e ) {
					throw new OntologyException( e.ToString() );
				}
			}
			return AbsAgentActionClass;
		}
	} // End of AbsAgentAction
}
