/*
 * Holds the ServiceDescriptions returned by a search in a growable array whose first size slots
 * are live. GetEnumerator returns an independent cursor over those slots. Current, MoveNext and
 * Reset instead drive one cursor kept inside the collection, which starts before the first item.
 * Remove and IndexOf match items with the == operator on ServiceDescription.
 */
using System;
using System.Collections;
using AgentService.Platform.AMS;
using AgentService.Ontology;

namespace AgentService.Platform.DF
{
	/// <summary>
	/// Class that defines the result of a search
	/// </summary>
	[Serializable]
	public class ServiceDescriptionCollection : ICollection, IEnumerator
	{
		static readonly int InitialDimension=10;
		private ServiceDescription[] items;
		private int incFactor=2;
		private int size = 0;
		/// <summary>
		/// Cursor of the collection's own enumerator; GetEnumerator hands out cursors of their own.
		/// </summary>
		private int index = 0;

		public ServiceDescriptionCollection()
		{
			this.items = new ServiceDescription[InitialDimension];
			index = -1;
		}

		public ServiceDescriptionCollection(int initialDimension)
		{
			if (initialDimension > 0)
				this.items = new ServiceDescription[initialDimension];
			else
				this.items = new ServiceDescription[InitialDimension];

			index = -1;
		}

		public ServiceDescriptionCollection(int initialDimension, int incFactor)
		{
			if (initialDimension > 0)
				this.items = new ServiceDescription[initialDimension];
			else
				this.items = new ServiceDescription[InitialDimension];

			if (incFactor > 0)
				this.incFactor = incFactor;

			index = -1;
		}

		public int Count 
		{
			get 
			{
				return this.size;
			}
		}

		public bool IsSynchronized 
		{
			get 
			{
				return false;
			}
		}

		public object SyncRoot 
		{
			get 
			{
				return this;
			}
		}

		/// <summary>
		/// The checks run in order, so an index equal to the array length throws even when there is
		/// nothing to copy.
		/// </summary>
		public void CopyTo(System.Array array, int index)
		{
			if (array == null)
				throw new ArgumentNullException("array", "the argument cannot be null");

			if (index < 0)
				throw new ArgumentOutOfRangeException("index", index, "the index must be >= 0");

			if (array.Length <= index)
				throw new ArgumentOutOfRangeException("index", index, "index is greater then array Size");     

			if (array.Length < (index + this.size))
				throw new ArgumentOutOfRangeException("index", index, "the index value is too forward for the insertion of the elements in the collection");

			if (array.Rank != 1)
				throw new ArgumentOutOfRangeException("array", array, "the array has more than one dimension");

			for(int i = 0; i < this.size; i++)
				array.SetValue(items[i], index+i);
		}

		public IEnumerator GetEnumerator() 
		{
			// Each enumeration gets a cursor of its own.
			return ((System.Collections.Generic.IEnumerable<ServiceDescription>)new ArraySegment<ServiceDescription>(this.items, 0, this.size)).GetEnumerator();
		}

		public object Current 
		{
			get 
			{
				// Returns null instead of throwing when the shared cursor is before the start or
				// past the end, as it is after Reset or once MoveNext has returned false.
				if(index < this.size && index > -1)
					return items[index];
				else
					return null;
			}
		}

		public void Reset() 
		{
			index = -1;
		}
		
		public bool MoveNext() 
		{
			index++;
			return (index < this.size);
		}		

		public void Add(ServiceDescription item) 
		{
			int i;

			if (item == null)
				throw new ArgumentNullException("item", "cannot Add a null item");

			if (this.size >= items.Length)
			{
				// The size-plus-one floor keeps the array growing when incFactor is 1; with the
				// default factor of 2, a full array of 10 becomes 20.
				ServiceDescription[] newItems = new ServiceDescription[Math.Max(this.size*incFactor, this.size+1)];

				for (i=0; i < size; i++)
				{
					newItems[i] = items[i];
				}
				newItems[i] = item;

				this.size = i+1;
				items = newItems;
			}
			else
			{
				items[this.size++] = item;
			}
		}

		public void Remove(ServiceDescription item) 
		{
			if (item != null)
			{
				int oldPos = this.size;
				int newSize = this.size;

				for (int i=0; i<this.size; i++)
				{
					// Takes the first match only: once it is found, each later item is copied one
					// slot down and size drops by one; with no match nothing moves. Removing x
					// from [x,y] copies y to slot 0 and leaves size at 1.
					if (this.items[i] == item && oldPos == this.size)
					{
						// only the first occurrence of the item is removed
						oldPos = i;
						newSize--;
					}
					if (oldPos < i)
					{
						items[oldPos++] = this.items[i];
					}
				}

				this.size = newSize;
			}
		}

		public bool Contains(ServiceDescription item) 
		{
			return (IndexOf(item) != -1);
		}

		public int IndexOf(ServiceDescription item) 
		{
			int index = -1;

			// Keeps scanning after a match, so the last matching position is returned.
			for (int i=0; i<this.size; i++)
				if (items[i] == item)
					index = i;

			return index;
		}

		/// <summary> 
		/// Indexer on the Collection Class.
		/// </summary>
		public ServiceDescription this[int index] 
		{
			get 
			{
				if (index >= this.size)
					throw new IndexOutOfRangeException(String.Format("index {0} is greater or equal than the collection Size [{1}]", index, this.size));

				return items[index];
			}

			set 
			{
				// Only indexes at or past size are rejected here; a negative index fails on the
				// array access.
				if (index >= this.size)
					throw new IndexOutOfRangeException(String.Format("index {0} is greater or equal than the collection Size [{1}]", index, this.size));

				// A null value is refused, which together with the check in Add keeps null out of
				// the live slots.
				if (value == null)
					throw new NullReferenceException("Cannot insert a null item into the collection");

				this.items[index] = value;
			}
		}
	}
}
