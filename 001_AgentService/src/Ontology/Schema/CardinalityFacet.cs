using System;
using AgentService.Ontology.Schema.Abstract;
using AgentService.Ontology.Validation;

namespace AgentService.Ontology.Schema
{
	/// <summary>This class represents the <code>cardinality</code> of an aggregate object</summary>
	public class CardinalityFacet : Facet
	{
		private int cardMin;
		private int cardMax;

		/// <summary>Crate a new cardinality facet for the aggregate</summary>
		/// <param name="cardMin">Min number of elements in aggregate</param>
		/// <param name="cardMax">Max number of elements in aggregate</param>
		public CardinalityFacet(int cardMin, int cardMax) 
		{
			this.cardMin = cardMin;
			this.cardMax = cardMax;
		}

		/// <summary>
		/// Validate the <code>AbsObject</code> object.</summary>
		/// <param name="val">the abstract obbject to be validated</param>
		/// <param name="onto"> The Ontology the Abstract object belongs to</param>
		/// <exception cref="ValidationException">If the AbsObject has more
		/// or less items then the cardinality
		/// </exception>
		public void Validate(AbsObject val, Ontology onto) 
		{

			try
			{
			
				// Variables are not yet bound to a value, so they pass without a size check.
				if (val is AbsVariable) 
				{
					return;
				}
				
				// A non-aggregate raises an OntologyException, which the catch below turns into a
				// ValidationException.
				if (!(val is AbsAggregate)) 
				{
					throw new OntologyException(val+" is not an AbsAggregate");
				}

				int size = ((AbsAggregate)val).Size();

				
				// Both bounds are inclusive. With min 1 and max 3, sizes 1 to 3 pass, while 0 and
				// 4 fail.
				if(size < cardMin)
					throw new ValidationException(val+" includes less elements than required ("+cardMin+")");
								
				// A maximum equal to ObjectSchema.unlimited turns off the upper bound.
				if(cardMax!=ObjectSchema.unlimited) 
					if (size > cardMax)
						throw new ValidationException(val+" includes more elements than allowed ("+cardMax+")");
			}
			catch(Exception e)
			{
				throw new ValidationException("Unable to Validate "+val+": "+e.ToString());
			}

		}

	}
}
