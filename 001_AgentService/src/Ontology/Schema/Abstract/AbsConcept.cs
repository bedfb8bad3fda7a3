namespace AgentService.Ontology.Schema.Abstract
{
	using System;
	using AgentService.Ontology.Interfaces;
	using AgentService.Ontology.Validation;

	/// <summary>
	/// This clas provides an AbsObject implementation for concepts. 
	/// It extends the class AbsPrimitiveSlotsHolder
	/// and implements the AbsTerm and the Concept interfaces
	/// </summary>
	/// <see cref="Concept">
	/// <see cref="AbsPrimitiveSlotsHolder">
	/// <see cref="AbsTerm">
	public class AbsConcept:AbsPrimitiveSlotsHolder, AbsTerm, Concept
    {
		/// <summary>
		/// This caches typeof(AbsConcept) lazily; it always resolves to the same Type, so a race
		/// between threads does no harm.
		/// </summary>
		private static System.Type absConceptClass = null;

		/// <summary>
		/// It invokes the super class and set the typeName field on the SO(Schema Object) value
		/// </summary>
		/// <see cref="AbsPrimitiveSlotsHolder">
		/// <param name="typeName">a string which represents the name of the type</param>
		public AbsConcept(System.String typeName):base(typeName)
		{
		}
		
		/// <summary>
		/// It overloads the super class SetAttribute, because works with an object val
		/// </summary>
		/// <see cref="AbsObjectImpl">
		/// <param name="name">a string which represents the name of the slot</param>
		/// <param name="val">an AbsTerm object which represents the val for the slot</param>
		public void  SetAttribute(System.String name, AbsTerm val)
		{
			try
			{
				// Terms go through the same store as other values, so the first value set under a
				// name wins.
				base.SetAttribute(name, val);
			}
			catch (System.Exception e)
			{
				throw new ValidationException(e.ToString());
			}
		}
		
		/// <summary>
		/// It returns the value of a term object
		/// </summary>
		/// <param name="name">a string that represents the name of the term</param>
		/// <returns>
		/// an AbsObject object that represents the value of the term
		/// </returns>
        public AbsTerm GetAbsTerm(string name)
        {
            try
            {
                // The cast throws if the stored value is not an AbsTerm; that failure is wrapped
                // as a ValidationException.
                return (AbsTerm)GetAbsObject(name);
            }
            catch (Exception e)
            {
                throw new ValidationException(e.ToString());
            }
        }
		
		/// <summary>
		/// It returns the class object if it's type is a AbsConcept
		/// </summary>
		/// <returns>
		/// an object that represents the class of the class type if it's a AbsConcept
		/// </returns>
		public static System.Type GetClass()
		{
			try
			{
				if (absConceptClass == null)
				{
					absConceptClass = typeof(AbsConcept);
				}
				return absConceptClass;
			}
			catch (System.Exception e)
			{
				throw new ValidationException(e.ToString());
			}
		}
	}
}
