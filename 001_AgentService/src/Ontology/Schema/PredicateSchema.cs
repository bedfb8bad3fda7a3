/*
 * Schema of predicates. It keeps its own static root schema named "Predicate". DescendsFrom
 * accepts that root in addition to the content-element ancestry. NewInstance yields an
 * AbsPredicate carrying this schema's type name. Validate checks the descriptor's kind before its
 * slots.
 */
using System;
using Abs = AgentService.Ontology.Schema.Abstract;
using Validation = AgentService.Ontology.Validation;

namespace AgentService.Ontology.Schema
{
	public class PredicateSchema : ContentElementSchema
	{
		public static new readonly string base_name = "Predicate";

		private static new PredicateSchema baseSchema = new PredicateSchema();

		private PredicateSchema() : base(base_name) {}

		public PredicateSchema(string typeName) : base(typeName) {}

		public static new ObjectSchema GetBaseSchema()
		{
			return baseSchema;
		}

		#region ObjectSchema implementation
		public override bool DescendsFrom(ObjectSchema s)
		{
			// Here GetBaseSchema resolves to this class's hiding version, which returns the
			// "Predicate" root. base.DescendsFrom then adds the ContentElement root and the roots
			// above it.
			return s != null && (s.Equals(GetBaseSchema()) || base.DescendsFrom(s));
		}

		public override Abs.AbsObject NewInstance()
		{
			return new Abs.AbsPredicate(GetTypeName());
		}

		public override void Validate(Abs.AbsObject abs, Ontology onto)
		{
			try
			{
				if (!(abs is Abs.AbsPredicate))
				{
					throw new OntologyException(abs + " is not an AbsPredicate");
				}
				ValidateSlots(abs, onto);
			}
			catch (Exception e)
			{
				// Every failure, including the OntologyException thrown above for a non-predicate,
				// is rethrown as a ValidationException that carries the inner exception's full
				// text.
				throw new Validation.ValidationException("Unable to Validate " + abs + ": " + e.ToString());
			}
		}
		#endregion
	}
}
