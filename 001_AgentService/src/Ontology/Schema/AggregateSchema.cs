namespace AgentService.Ontology.Schema
{
	using System;
	using AgentService.Ontology.Schema.Abstract;
	using AgentService.Ontology.Validation;
	
	/// <summary>
	/// This class is the implementation of AggregateSchema, it extends the TermSchema class which
	/// is the schema of term's type
	/// </summary>
	/// <see cref="AgentService.Ontology.Schema.TermSchema">
	public class AggregateSchema:TermSchema
	{
		public static readonly string base_name = "Aggregate";
		
		/// <summary>
		/// The base aggregate instance uses the type name "Aggregate"; concrete aggregate kinds use
		/// the public constructor.
		/// </summary>
		private static AggregateSchema baseSchema = new AggregateSchema();
		
		/// <summary>
		/// A default constructor
		/// </summary>
		private AggregateSchema() : base(base_name)
		{
		}
		
		/// <summary>
		/// It builds a new AggregateSchema object starting from typeNmae as base_name
		/// </summary>
		/// <param name="typeName">a string which represents the union of different ontologies</param>
		public AggregateSchema(string typeName) : base(typeName)
		{
		}
		
		/// <summary>
		/// It returns the schema of the AggregateSchema object
		/// </summary>
		/// <returns>
		/// the schema of the AggregateSchema object
		/// </returns>
		public static ObjectSchema GetBaseSchema()
		{
			return baseSchema;
		}
		
		/// <summary>
		/// It checks whether the schema s descends by a TermSchema, which means a schema of TermSchema type 
		/// </summary>
		/// <param name="s">the schema which describes an aggregate in an ontology</param>
		/// <returns>
		/// true if the schema s descends from a TermSchema, otherwise false
		/// </returns>
        public override bool DescendsFrom(ObjectSchema s)
        {
            try
            {
                // The order of checks is: null gives false, then the Aggregate base, then Term and
                // the global base through the base classes.
                return s == null ? false : s.Equals(GetBaseSchema()) ? true : base.DescendsFrom(s);
            }
            catch (Exception e)
            {
                throw new OntologyException(e.ToString());
            }
        }
		
		/// <summary>
		/// It returns a new AbsObject with a name set
		/// </summary>
		/// <returns>
		/// a AbsAggregate object that is a pure abstract object of a term with aggregate type-name set
		/// </returns>
		/// <see cref="GetTypeName">
		public override AbsObject NewInstance()
		{
            // The new instance carries this schema's type name, so the ontology can map it back to
            // this schema.
            return new AbsAggregate(GetTypeName());
		}
		
		/// <summary>
		/// It validates the AbsAggregate object
		/// </summary>
		/// <param name="abs">an absolute object that implements the AbsObject interface</param>
		/// <param name="onto">The ontology to check</param>
		public override void Validate(AbsObject abs, Ontology onto)
		{
			try
			{
				// Only an AbsAggregate is accepted; slot validation from the base class is skipped
				// entirely for aggregates.
				if (!(abs is AbsAggregate))
				{
					throw new ValidationException(abs.ToString() + " is not an AbsAggregate");
				}
				
				// gets the AbsAggregate object of ontologies
				AbsAggregate aggregate = (AbsAggregate) abs;
				
				// fill all different schema object into its element type
				for (int i = 0; i < aggregate.Size(); ++i)
				{
					AbsTerm element = aggregate.getElement(i);
					
					// take the absolu object
					ObjectSchema elementSchema = onto.GetSchema(element.GetTypeName());
					
					// validate all the elements
					elementSchema.Validate(element, onto);
				}
			}
			catch (Exception e)
			{
				throw new ValidationException("Unable to Validate " + abs.ToString() + ": " + e.ToString());
			}
		}

        /// <summary>
        ///  It compares an object, till Now AggregateSchema schemas, with another object st
        /// </summary>
        /// <param name="o">an object to compare</param>
        /// <returns>
        /// a boolean value for the result of the comparison
        /// </returns>
        public bool IsEqualTo(Object o)
        {
            try
            {
                // Any AggregateSchema instance counts as equal, whatever its type name. This
                // method hides the base IsEqualTo rather than overriding it.
                return o != null ? o is AggregateSchema : false;
            }
            catch (Exception e)
            {
                throw new OntologyException(e.ToString());
            }
        }
	}
}
