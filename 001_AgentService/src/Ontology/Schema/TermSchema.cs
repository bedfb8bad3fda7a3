namespace AgentService.Ontology.Schema
{
	using System;
    using AgentService.Ontology.Schema.Abstract;
	using AgentService.Ontology.Validation;
	
	/// <summary>
	/// This class is the implementation for the TermSchema object, it implements out the Term object and 
	/// extends the class ObjectSchemaImpl
	/// </summary>
	/// <see cref="AgentService.Ontology.Schema.ObjectSchemaImpl">
	public class TermSchema:ObjectSchemaImpl
	{
		/// <summary>
		/// This static base_name hides ObjectSchema.base_name; it is used by the private
		/// constructor.
		/// </summary>
		public static readonly string base_name = "Term";
		
		/// <summary> It builds a TermSchema object starting from a base_name which represents its type name
		/// and on a baseSchema field which represents the schema of the type
		///
		/// </summary>
		/// <see cref="AgentService.Ontology.Schema.ObjectSchemaImpl" />
		private static TermSchema baseSchema = new TermSchema();
		
		/// <summary>
        /// A default constructor
		/// </summary>
		private TermSchema() : base(base_name)
		{
		}
		
		/// <summary>
		/// It invokes the super class and set the typeName field on the SO(Schema Object) value
		/// </summary>
		/// <see cref="AgentService.Ontology.Schema.ObjectSchemaImpl">
		/// <param name="typeName">a string which represents the name of the type</param>
		protected TermSchema(string typeName) : base(typeName)
		{
		}
		
		/// <summary>
		/// It returns the name of the schema
		/// </summary>
		/// <returns>
		/// an object that class TermSchema or his subclasses implements
		/// </returns>
		public static ObjectSchema GetBaseSchema()
		{
			return baseSchema;
		}
		
		/// <summary>
		/// It checks the schema s
		/// </summary>
		/// <param name="s">an schema object</param>
		/// <returns>
		/// true if the schema belongs to the TermSchema or TermSchema subclasses, false otherwise
		/// </returns>
		public override bool DescendsFrom(ObjectSchema s)
		{
			try
			{
				if (s != null)
				{
                    // A schema descends from Term if it is the Term base schema or, through the
                    // base class, the global base schema.
                    return s.Equals(GetBaseSchema()) 
                            ? true
                            : base.DescendsFrom(s);
				}
				return false;
			}
			catch (OntologyException re)
			{
				// Only OntologyException is caught and rethrown as it is; other exceptions pass
				// through unchanged.
				throw re;
			}
		}
		
		/// <summary>
		/// It returns a null element
		/// </summary>
		/// <returns>
		/// null
		/// </returns>
        public override AbsObject NewInstance()
        {
            return null;
        }
	}
}
