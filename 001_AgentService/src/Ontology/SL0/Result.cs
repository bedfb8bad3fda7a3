using System;
using System.Collections;
using AgentService.Ontology.Interfaces;

namespace AgentService.Ontology.SL0
{
	/// <summary>
	/// The result of an action.
	/// </summary>
	[Serializable()]
	public class Result : AgentService.Ontology.Interfaces.Predicate
	{

		private Concept action;
		private object val;

		// Constructors
		public Result():base()
		{
			action = null;
			this.val = null;
		}

		public Result(Concept action, object value)
		{
			Action=action; Value=value;
		}

		// Property accessor
		public Concept Action
		{
			get
			{
				return action;
			}
			set
			{
				action=value;
			}
		}


		public object Value
		{
			get
			{
				return val;
			}
			set
			{
				val=value;
			}
		}

		// Convenience method to get all values as items in a list.
		// If the resulting value is already a list then return it as is
		public ArrayList getItems() 
		{
			try
			{
				// A value that is already an ArrayList is returned as the same object, so changes
				// to it alter this result.
				if (Value is ArrayList) 
				{
					return (ArrayList)val;
				}
				// Else build an a list with only one element.
				ArrayList items = new ArrayList(1);
				// A null value yields an empty list, not a list holding null.
				if (val != null) 
				{
					items.Add(val);
				}
				return items;
			}
			catch (OntologyException e)
			{
				throw e;
			}
		}

		public void setItems(ArrayList items)
		{
			// The list becomes the value itself, so a later getItems returns this same object.
			Value = items;
		}

	}
}
