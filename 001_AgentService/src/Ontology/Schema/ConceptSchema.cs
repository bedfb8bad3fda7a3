/*
 * Schema for concepts, whose slots take term schemas. Optionality, cardinality bounds and
 * aggregate type are forwarded unchanged to the term schema base class. A shared base schema named
 * "Concept" is the root DescendsFrom recognises before it asks the base class. NewInstance builds
 * an AbsConcept carrying this schema's type name, and Validate checks the value's type before its
 * slots.
 */
using System;
using Abs = AgentService.Ontology.Schema.Abstract;
using Validation = AgentService.Ontology.Validation;

namespace AgentService.Ontology.Schema
{
	public class ConceptSchema : TermSchema
	{
		public static readonly string base_name = "Concept";

		private static ConceptSchema baseSchema = new ConceptSchema();

		/// <summary>
		/// Gives the name "Concept", the same name as the shared base schema, yet each call builds
		/// a separate object.
		/// </summary>
		public ConceptSchema() : base(base_name) { }

		public ConceptSchema(string typeName) : base(typeName) {}

		public static ObjectSchema GetBaseSchema()
		{
			return baseSchema;
		}

		public void Add(string name, TermSchema slotSchema)
		{
			base.Add(name, slotSchema);
		}

		public void Add(string name, TermSchema slotSchema, int optionality)
		{
			base.Add(name, slotSchema, optionality);
		}

		public void Add(string name, TermSchema elementsSchema, int cardMin, int cardMax)
		{
			base.Add(name, elementsSchema, cardMin, cardMax);
		}

		public void Add(string name, TermSchema elementsSchema, int cardMin, int cardMax, string aggType)
		{
			base.Add(name, elementsSchema, cardMin, cardMax, aggType);
		}

		/* Schema Expansion */
		public void AddSuperSchema(ConceptSchema superClassSchema)
		{
			base.AddSuperSchema(superClassSchema);
		}

		public void AddFacet(string slotName, Facet f)
		{
			try 
			{
				// Any failure from the base class is rethrown as OntologyException carrying the
				// original text.
				base.AddFacet(slotName, f);
			}
			catch(Exception e) 
			{
				throw new OntologyException(e.ToString());
			}
		}

		
		#region ObjectSchema implementation
		public override bool DescendsFrom(ObjectSchema s) 
		{
			try 
			{
				if (s != null) 
				{
					if (s.Equals(GetBaseSchema()))
					{
						return true;
					}
					return base.DescendsFrom(s);
				}
				return false;
			}
			catch(Exception e) 
			{
				throw new OntologyException(e.ToString());
			}
		}

		public override Abs.AbsObject NewInstance() 
		{
			return new Abs.AbsConcept(GetTypeName());
		}

		public override void Validate(Abs.AbsObject abs, Ontology onto) 
		{
			try 
			{
				if (!(abs is Abs.AbsConcept)) 
				{
					// This OntologyException is caught just below and rewrapped, so callers only
					// ever get ValidationException from Validate.
					throw new OntologyException(abs + " is not an AbsConcept");
				}
				ValidateSlots(abs, onto);
			}
			catch (Exception e) 
			{
				throw new Validation.ValidationException("Unable to Validate " + abs + ": " + e.ToString());								
			}
		}
		#endregion		
	}
}
