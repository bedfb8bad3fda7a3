/*
 * Schema for agent actions. It extends the concept schema, creates AbsAgentAction instances named
 * after its type, and checks that a value is an AbsAgentAction before validating its slots. A
 * shared base schema named "AgentActionSchema" is the root that DescendsFrom recognises first.
 */
using System;
using Abs = AgentService.Ontology.Schema.Abstract;
using Validation = AgentService.Ontology.Validation;

namespace AgentService.Ontology.Schema
{	
	public class AgentActionSchema : ConceptSchema
	{
		public static readonly string base_name = "AgentActionSchema";

		private static AgentActionSchema baseSchema = new AgentActionSchema();

		private AgentActionSchema() : base (base_name) {}

		public AgentActionSchema(string typeName) : base(typeName) {}

		public static ObjectSchema GetBaseSchema()
		{
			return baseSchema;
		}

		public void add(string name, PredicateSchema slotSchema)
		{
			base.Add(name, slotSchema);
		}

		public void add(string name, PredicateSchema slotSchema, int optionality)
		{
			base.Add(name, slotSchema, optionality);
		}

		/* Visibility */
		public override bool DescendsFrom(ObjectSchema s) 
		{
			// Tries three checks in order: this class's base schema, then the concept chain
			// through the base class, then the content element base schema. So an agent action
			// schema counts as descending from both concepts and content elements, and a null
			// argument gives false.
			try 
			{
				if (s != null) 
				{
					if (s.Equals(GetBaseSchema()))
					{
						return true;
					}
					if (base.DescendsFrom(s))
					{
						return true;
					}
					return ContentElementSchema.GetBaseSchema().DescendsFrom(s);
				}
				return false;
			}
			catch(Exception e) 
			{
				throw new OntologyException(e.ToString());
			}
		}
		#region ObjectSchema implementation
		public override Abs.AbsObject NewInstance() 
		{
			try 
			{
				return new Abs.AbsAgentAction(GetTypeName());
			}
			catch(Exception e) 
			{
				throw new OntologyException(e.ToString());
			}
		}

		#endregion
		public override void Validate(Abs.AbsObject abs, Ontology onto) 
		{
			try 
			{
				if (!(abs is Abs.AbsAgentAction)) 
				{
					throw new Validation.ValidationException(abs + " is not an AbsAgentAction");
				}
				ValidateSlots(abs, onto);
			}
			catch(Exception e) 
			{
				// The ValidationException thrown above is also caught here, so a type mismatch
				// reaches the caller wrapped in a second ValidationException with an "Unable to
				// Validate" prefix.
				throw new Validation.ValidationException("Unable to Validate " + abs + ": " + e.ToString());							
			}
		}
	}
}
