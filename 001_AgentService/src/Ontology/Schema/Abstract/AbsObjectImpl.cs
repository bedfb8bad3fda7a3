namespace AgentService.Ontology.Schema.Abstract
{
	using System;
	using System.Collections;
	using AgentService.Ontology.Validation;

	/// <summary>
	/// This class, implements the AbsObjectImpl object. It implements all 
	/// the common methods of a AbsObject with or without SlotsHolder.
	/// The SlotsHolder and/or HierarchicalHolder interfaces are a mixin for 
	/// this class are DececureHolder and AbsPrimitiveSlotsHolder.
	/// It provides all the infrastructure to set a slot with an abstract object 
	/// and to get a slot given a slot name and to get 
	/// all slot names defined for the concept
	/// </summary>
	/// <see cref="DececureHolder">
	/// <see cref="AbsPrimitiveSlotsHolder">
	public class AbsObjectImpl:AbsObject
	{
		/// <summary>
		/// a Hashtable object that will contain all elements with relative keys and values
		/// </summary>
		private Hashtable elements = new Hashtable();

		/// <summary>
		/// a field that contain the type name 
		/// </summary>
		private String typeName = null;

		/// <summary>
		/// It invokes the super class and set the typeName field on the SO(Schema Object) value
		/// </summary>
		/// <param name="typeName">a string which represents the name of the type</param>
		protected AbsObjectImpl(System.String typeName)
		{
			try
			{
				this.typeName = typeName;
			}
			catch (System.Exception e)
			{
				throw new ValidationException(e.ToString());
			}
		}

		/// <summary>
		/// It returns the typeName field value
		/// </summary>
		/// <returns>
		/// a string which represents the typeName
		/// </returns>		
		public string GetTypeName()
		{
			try
			{
				return typeName;
			}
			catch (System.Exception e)
			{
				throw new ValidationException(e.ToString());
			}
		}
		
		/// <summary>
		/// It set the value of a field starting from his name and determines extra characteristics of this fields starting from
		/// its value
		/// </summary>
		/// <param name="name">a string that represents the name of the slot</param>
		/// <param name="val">an object which represents the AbsObject that you want to set onto this slot</param>
		public void  SetAttribute(string name, AbsObject val)
		{
			try
			{
				if (val == null)
				{
					// Setting null removes the slot, so an optional slot can be cleared.
					elements.Remove(name);
				}
				else
				{
					// A slot set again takes the new value.
					elements[name] = val;
				}
			}
			catch (System.Exception e)
			{
				throw new ValidationException(e.ToString());
			}
		}
		
		/// <summary>
		/// It returns the value of a slot object
		/// </summary>
		/// <param name="name">a string represents the name of the slot</param>
		/// <returns>
		/// a AbsObject object which represents the associated value with the slot
		/// </returns>
		public AbsObject GetAbsObject(string name)
		{
			try
			{
				// An absent name gives null, because the Hashtable indexer returns null for an
				// unknown key.
				return (AbsObject) elements[name];
			}
			catch (System.Exception e)
			{
				throw new ValidationException(e.ToString());
			}
		}
		
		/// <summary>
		/// It returns all the names of the slot held on the AbsObject object
		/// </summary>
		/// <returns>
		/// It returns all the names of the slot held on the AbsObject object
		/// </returns>
		public string[] GetNames()
		{
			try
			{
				string[] names = new string[Size()];
				int i = 0;
                foreach (string name in elements.Keys)
                {
                    // The order follows the hashtable, which is not stable.
                    names[i++] = name;
                }
				return names;
			}
			catch (System.Exception e)
			{
				throw new ValidationException(e.ToString());
			}
		}
		
		/// <summary>
		/// It returns the size of a AbsObject object held on the elements field
		/// </summary>
		/// <returns>
		/// a int value that represents the number of AbsObject object held on the elements field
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
		/// It Swaps a position value relative to the x index and the y index
		/// </summary>
		/// <param name="strs">a vector of elements</param>
		/// <param name="x">an int value that represents the x-coordinate</param>
		/// <param name="y">an int value that represents the y-coordinate</param>
		private void  Swap(string[] strs, int x, int y)
		{
			try
			{
				string s = strs[x];
				strs[x] = strs[y];
				strs[y] = s;
			}
		    catch (System.Exception e)
			{
				throw new ValidationException(e.ToString());
			}
		}
	}
}
