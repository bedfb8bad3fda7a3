namespace AgentService.Ontology.Schema.Abstract
{
	using System;
	using System.Collections;
	using AgentService.Ontology.Validation;

	/// <summary>
	/// This class contains all the different Absolute objects, through a Vector object which element type is
	/// AbsTerm.<br>
	/// There are all the schemas that method of a class need to know in order to do what needs to be done.
	///	 It extends the class Abstract.AbsConcept</br>
	/// </summary>
	/// <see cref="Abstract.AbstractConcept">
	public class AbsAggregate:AbsConcept
	{
		/// <summary>
		/// A Vector variable which contains all the AbsObjects that you add to the AbsAggregate object
		/// </summary>
		private ArrayList elements = new ArrayList();
		
		/// <summary>
		/// Its invoke the super class where you implement the TermAbstract object and set the typeName field
		/// on the SO(Schema Object) value
		/// </summary>
		/// <see cref="Abstract.AbstractConcept">
		/// <param name="typeName">a string which represents the name of the type</param>
		public AbsAggregate(string typeName):base(typeName)
		{
		}
		
		/// <summary>
		/// It add an AbstractTerm object inside its elements 
		/// </summary>
		/// <param name="element">an AbsTerm object</param>
		public void  Add(AbsTerm element)
		{
			try
			{
				// Duplicates and nulls are allowed, and insertion order is kept; aggregate
				// validation walks elements in this order.
				elements.Add(element);
			}
			catch (System.Exception e)
			{
				throw new ValidationException(e.ToString());
			}
		}
		
		/// <summary>
		/// It returns the number of elements contained in this list.
		/// </summary>
		/// <returns>
		/// the number of elements in the vector
		/// </returns>
		public int Size()
		{
			try
			{
				return elements.Count;
			}
			catch (System.Exception e)
			{
				throw new ValidationException(e.ToString());
			}
		}
		
		/// <summary>
		/// It returns a AbsTerm object with a specific index
		/// </summary>
		/// <param name="i">the i position of the element</param>
		/// <returns>
		/// the element found for the relative index
		/// </returns>
		public AbsTerm getElement(int i)
		{
			try
			{
				return (AbsTerm) elements[i];
			}
			catch (System.Exception e)
			{
				throw new ValidationException(e.ToString());
			}
		}
		
		/// <summary>
        /// It removes all of the elements
		/// </summary>
		public void  clear()
		{
			try
			{
					elements.Clear();
			}
			catch (System.Exception e)
			{
				throw new ValidationException(e.ToString());
			}
		}
		
		/// <summary>
		/// It tells whether an AbsTerm object from an AbsObject occurs within it holder.
		/// </summary>
		/// <param name="element">AbsTerm object to search for </param>
		/// <returns>
		/// Returns true when in contains in the term otherwise false
		/// </returns>
		public bool contains(AbsTerm element)
		{
			try
			{
				return elements.Contains(element);
			}
			catch (System.Exception e)
			{
				throw new ValidationException(e.ToString());
			}
		}
		
		/// <summary>
		/// It returns the index of the first occurrence of an AbsOjbect inside the Vector
		/// </summary>
		/// <param name="element">an AbsTerm object to search for</param>
		/// <returns>
		/// the index of the first occurrence of the ArrayList or -1 if it does not contain in
		/// </returns>
		public int indexOf(AbsTerm element)
		{
			try
			{
				return elements.IndexOf(element);
			}
			catch (System.Exception e)
			{
				throw new ValidationException(e.ToString());
			}
		}
		
		/// <summary>
		/// It remove an element starting from its index
		/// </summary>
		/// <param name="index">an index</param>
        public void remove(int index)
        {
            try
            {
                elements.RemoveAt(index);
            }
            catch (System.Exception e)
            {
                throw new ValidationException(e.ToString());
            }
        }
		
		/// <summary>
		/// It remove an element starting from an AbstractTerm Object
		/// </summary>
		/// <param name="element">an AbstractTerm object</param>
        public void remove(AbsTerm element)
        {
            try
            {
                elements.Remove(element);
            }
            catch (System.Exception e)
            {
                throw new ValidationException(e.ToString());
            }
        }
		
		/// <summary>
		/// Tests if the AbstractTerm holds no elements.
		/// </summary>
		/// <returns>
		/// Returns true when it holds no elements, otherwise false
		/// </returns>
		public bool isEmpty()
		{
			try
			{
                // This holds exactly when Size returns 0.
                if (elements.Count == 0)
                    return true;
                return false;
			}
			catch (System.Exception e)
			{
				throw new ValidationException(e.ToString());
			}
		}
		
		/// <summary>
		/// It returns an AbsTerm array containing all of the elements in the AbsTerm object in proper
		/// sequence (from first to last element). The element in the returned array are references to
		/// this object's  element.
		/// </summary>
		/// <returns>
		/// an AbsTerm array containing all the elements in the in the AbsTerm object in proper   sequence
		/// </returns>
		public AbsTerm[] toArray()
		{
			try
			{
				int size = elements.Count;
				AbsTerm[] array = new AbsTerm[size];
				// This makes a new array each call, but it holds the same element references, so
				// changing an element changes the aggregate.
				for (int i = 0; i < size; i++)
					array[i] = (AbsTerm) elements[i];
				return array;
			}
			catch (System.Exception e)
			{
				throw new ValidationException(e.ToString());
			}
		}
		
		/// <summary>
		/// It changes a term in a AbsAggregate object starting from its name
		/// </summary>
		/// <param name="name">a string that represents the name of the term we want to change</param>
		/// <param name="val">an object as AbsTerm</param>
		public void  setElement(string name, AbsTerm val)
		{
			try
			{
				elements[toIndex(name)] = val;
			}
			catch (System.Exception e)
			{
				throw new ValidationException(e.ToString());
			}
		}
		
		/// <summary>
		/// It tells whether the key in the hash map inside the term c is valid 
		/// </summary>
		/// <param name="name">a string that represents the name of a term</param>
		/// <returns>
		/// an index value we search for
		/// </returns>
		private int toIndex(string name)
		{
            try
            {
                // Names are those of GetNames: "UNNAMED" followed by the element's position.
                if (name.StartsWith("UNNAMED")) return int.Parse(name.Substring("UNNAMED".Length));
                throw new OntologyException(name + "isn't a valid index");
            }
			catch
			{
				// A null name is reported as a ValidationException; any other failed lookup is
				// reported as an OntologyException.
				if (name == null) throw new ValidationException("A null string is not a valid value"); throw new OntologyException(name + "isn't a valid index");
			}
		}

        /// <summary>
        /// It returns the term contained inside the AbsTerm object
        /// </summary>
        /// <param name="name">a string which represents the name of the Term</param>
        /// <returns>an AbsObject</returns>
		public AbsObject GetAbsObject(string name)
		{
			try
			{
				// This hides the slot lookup of the base class: for an aggregate, the name is
				// looked up as an element, not as a slot key.
				return (AbsObject) elements[toIndex(name)];
			}
			catch (System.Exception e)
			{
				throw new ValidationException(e.ToString());
			}
		}
		
		/// <summary>
		/// It returns all the names contained into the AbsTerm object
		/// </summary>
		/// <returns>
		/// an array of generated names, one for each element
		/// </returns>
		public string[] GetNames()
		{
			try
			{
				string[] names = new string[elements.Count];
				for (int i = 0; i < names.Length; i++)
				{
					// The names are made up from element positions, for example "UNNAMED0" and
					// "UNNAMED1" for two elements; GetAbsObject and setElement take them back.
					names[i] = "UNNAMED" + i;
				}
				return names;
			}
			catch (System.Exception e)
			{
				throw new ValidationException(e.ToString());
			}
		}
	}
}
