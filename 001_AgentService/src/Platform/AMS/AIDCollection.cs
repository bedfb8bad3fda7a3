/*
 * Keeps AIDs in a growable array whose first size slots are live, with list operations and two
 * ways to enumerate. GetEnumerator returns an independent cursor over the live slots. Current,
 * MoveNext and Reset instead drive one shared cursor kept in the collection, which starts before
 * the first item and is reset by RemoveAll. Add grows the array when it is full, and Remove shifts
 * later items down to close the gap.
 */
using System;
using System.Collections;

namespace AgentService.Platform.AMS
{
	[Serializable]
	public class AIDCollection : ICollection, IEnumerator
	{
		static readonly int InitialDimension=10;
		private AID[] items;
        private int incFactor=2;
		private int size = 0;
		/// <summary>
		/// Cursor of the collection's own enumerator; GetEnumerator hands out cursors of their own.
		/// </summary>
		private int index = 0;

		public AIDCollection()
		{ 
			this.items = new AID[InitialDimension];
			index = -1;
		}

		public AIDCollection(int initialDimension)
		{
			if (initialDimension > 0)
				this.items = new AID[initialDimension];
			else
				this.items = new AID[InitialDimension];

			index = -1;
		}

		public AIDCollection(int initialDimension, int incFactor)
		{
			if (initialDimension > 0)
				this.items = new AID[initialDimension];
			else
				this.items = new AID[InitialDimension];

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
		/// The checks run in order, so an index equal to the array length throws even when the
		/// collection is empty; an empty collection copied into a 3-slot array at index 3 fails.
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
			return ((System.Collections.Generic.IEnumerable<AID>)new ArraySegment<AID>(this.items, 0, this.size)).GetEnumerator();
		}

		public object Current 
		{
			get 
			{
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

		public void Add(AID item) 
		{
			int i;

			if (item == null)
				throw new ArgumentNullException("item", "cannot Add a null item");

			if (this.size >= items.Length)
			{
				// The new length is size times incFactor, with size plus one as a floor so an
				// incFactor of 1 still grows; size 10 gives 20 with the default factor of 2, and
				// 11 with a factor of 1.
				AID[] newItems = new AID[Math.Max(this.size*incFactor, this.size+1)];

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

		public void Remove(AID item) 
		{
			if (item != null)
			{
				int oldPos = this.size;
				int newSize = this.size;

				for (int i=0; i<this.size; i++)
				{
					// The oldPos == size test stops later matches from being taken, and once a
					// match is found each following item moves down one slot; with no match oldPos
					// stays at size and nothing moves. Removing b from [a,b,c] sets oldPos to 1,
					// then c moves to slot 1 and size becomes 2.
					if (this.items[i].Equals(item) && oldPos == this.size)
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

		public bool Contains(AID item) 
		{
			return (IndexOf(item) != -1);
		}

		public int IndexOf(AID item) 
		{
			int index = -1;

			// The scan does not stop at a match, so with duplicates the last matching position is
			// returned, while Remove takes the first.
			for (int i=0; i<this.size; i++)
				if (items[i].Equals(item))
					index = i;

			return index;
		}

		/// <summary> remove all items form the collection </summary>
		public void RemoveAll() 
		{
			this.size = 0;
			this.index = -1;
		}

		/// <summary> 
		/// Indexer on the Collection Class.
		/// </summary>
		public AID this[int index] 
		{
			get 
			{
				// Only the upper bound is checked here; a negative index fails on the array access
				// itself.
				if (index >= this.size)
					throw new IndexOutOfRangeException(String.Format("index {0} is greater or equal than the collection Size [{1}]", index, this.size));

				return items[index];
			}

			set 
			{
				if (index >= this.size)
					throw new IndexOutOfRangeException(String.Format("index {0} is greater or equal than the collection Size [{1}]", index, this.size));

				if (value == null)
					throw new NullReferenceException("Cannot insert a null item into the collection");

				this.items[index] = value;
			}
		}
		
		public void Add(AIDCollection items)
		{
			int i;
			int actSize;

			if (items == null)
				throw new ArgumentNullException("items", "cannot a null item collection of items");

			actSize = this.size + items.size;

			// The new array is sized to exactly the combined count, with no growth factor.
			if (actSize >= this.items.Length)
			{
				AID[] newItems = new AID[actSize];
				//copy old items
				for (i=0; i < this.size; i++)
				{
					newItems[i] = this.items[i];
				}
				this.items = newItems;
			}

			// Reads through the other collection's indexer while this.size climbs from its old
			// value to actSize.
			for (int k=0; actSize > this.size; k++)
			{
				this.items[this.size++] = items[k];
			}
		}
	}
}
