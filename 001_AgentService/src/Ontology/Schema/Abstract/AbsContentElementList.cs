using System;
using System.Collections;

namespace AgentService.Ontology.Schema.Abstract
{
	/// <summary>An AbsContentElementList is an ordered list of
	/// AbsContentElement. It implements the concept of THE-LIST
	/// defined in the SL Ontology. It is automatically called when a ContentElementList
	/// predicate is found.</summary>
	public class AbsContentElementList:AbsContentElement
	{

		/// <summary>
		/// Keeps insertion order; duplicates and nulls are accepted.
		/// </summary>
		private ArrayList elements = new ArrayList();

		private string typeName = null;

		/// <summary>Constructor</summary>
		public AbsContentElementList()
		{
			try
			{
				// Every list reports the ContentElementListSchema base name as its type.
				typeName =ContentElementListSchema.base_name;
			}
			catch(Exception e)
			{
				throw new AgentService.Ontology.Validation.ValidationException(e.ToString());
			}
		}

		/// <summary>Adds the specified element to this ContentElementList</summary>
		/// <param name="element">The element to be added</param>
		public void Add(AbsContentElement element)
		{
			try
			{
				elements.Add(element);
			}
			catch(Exception e)
			{
				throw new AgentService.Ontology.Validation.ValidationException(e.ToString());
			}
		}

		/// <summary>Gets the number of elements in this ContentElementList</summary>
		/// <returns>The size of this ContentElementList</returns>
		public int Size()
		{
			try
			{
				return elements.Count;
			}
			catch(Exception e)
			{
				throw new AgentService.Ontology.Validation.ValidationException(e.ToString());
			}
		}

		/// <summary>Gets a particular element of this ContentElementList searching by an index</summary>
		/// <param name="i">index int value</param>
		/// <returns>The wanted AgentService.Ontology.Interfaces.ContentElement </returns>
		public AbsContentElement GetElement(int i)
		{
			try
			{
				// An index outside 0..Size()-1 raises a ValidationException rather than an
				// ArgumentOutOfRangeException.
				return (AbsContentElement)elements[i];
			}
			catch(Exception e)
			{
				throw new AgentService.Ontology.Validation.ValidationException(e.ToString());
			}
		}
		
		/// <summary>Removes all of the elements from this ContentELementList</summary>
		public void Clear()
		{
			try
			{
				elements.Clear();
			}
			catch(Exception e)
			{
				throw new AgentService.Ontology.Validation.ValidationException(e.ToString());
			}
		}

		/// <summary>Returns true if this ContentElementList contains the specified element</summary>		
		public bool Contains(AbsContentElement element)
		{
			try
			{
				// Uses the elements' Equals, so a distinct but equal element counts as contained.
				return elements.Contains(element);
			}
			catch(Exception e)
			{
				throw new AgentService.Ontology.Validation.ValidationException(e.ToString());
			}
		}

		/// <summary>Returns the position of the first occurrence of the specified element in this ContnetElementList, -1 otherwise</summary>
		/// <param name="element">The element to be find</param>
		/// <returns>The value</returns>
		public int IndexOf(AbsContentElement element)
		{
			try
			{
				return elements.IndexOf(element);
			}
			catch(Exception e)
			{
				throw new AgentService.Ontology.Validation.ValidationException(e.ToString());
			}
		}

		/// <summary>Removes the element in the particoular position indicated by index</summary>
		/// <param name="index">The position index in elements</param>
		public void Remove(int index)
		{
			try
			{
				// An index out of range is ignored without error, unlike GetElement.
				if(index >= 0 && index < elements.Count)
					elements.RemoveAt(index);
			}
			catch(Exception e)
			{
				throw new AgentService.Ontology.Validation.ValidationException(e.ToString());
			}
		}

		/// <summary>Return true if this ContentElementList has no elements in it</summary>
		public bool IsEmpty()
		{
			try
			{
				if(elements.Count==0)
					return true;
				return false;
			}
			catch(Exception e)
			{
				throw new AgentService.Ontology.Validation.ValidationException(e.ToString());
			}
		}

		/// <summary>Return an AgentService.Ontology.Onterfaces.ContentElement array containing the elements of this list</summary>
		/// <returns>The converted array</returns>
		public AbsContentElement[] ToArray()
		{
			try
			{
				int size = elements.Count;
				// A new array holding the same element references; later changes to the list do
				// not alter it.
				AbsContentElement[] ceArray = new AbsContentElement[size];

				for (int i = 0; i < size; i++)
					ceArray[i] = (AbsContentElement)elements[i];

				return ceArray;
			}
			catch(Exception e)
			{
				throw new AgentService.Ontology.Validation.ValidationException(e.ToString());
			}
		}

		/// <summary> 
		/// Return the type name:THE LIST !!!!!!
		/// </summary>
		/// <returns> The typename</returns> 
		public string GetTypeName() 
		{
			try
			{
				return typeName;
			}
			catch(Exception e)
			{
				throw new AgentService.Ontology.Validation.ValidationException(e.ToString());
			}
		}

		/// <returns> always null</returns> 
		public AbsObject GetAbsObject(string name) 
		{
			try
			{
				// The list has no named attributes, so lookups by name never find anything.
				return null;
			}
			catch(Exception e)
			{
				throw new AgentService.Ontology.Validation.ValidationException(e.ToString());
			}
		}

		/// <returns> always null</returns> 
		public string[] GetNames() 
		{
			// Callers must handle null here, not an empty array.
			return null;
		}
	}
}
