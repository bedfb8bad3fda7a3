using System;
using System.Collections;

namespace AgentService.Platform.AMS
{
	 /// <summary>
	 /// Array-backed list of AgentDescription that is also its own enumerator. GetEnumerator hands
	 /// out a cursor of its own to each enumeration, so nested loops over one collection do not
	 /// meet. Stored items are never null, because Add and the indexer refuse null.
	 /// </summary>
	 [Serializable]
     public class AgentDescriptionCollection : ICollection, IEnumerator
     {
        /* the collections of items*/
        private AgentDescription[] items;
        /* the initial dimension of the collection */
        static readonly int InitialDimension = 10;
        /* factor by which the container grows */
        private int incFactor = 2;
        /* the size of the valid portion of the collection */
        private int size = 0;
        /* index for IEnumerator */
        private int index = 0;

		/// <summary>
        /// constructor
        /// </summary>
        public AgentDescriptionCollection() 
        {
            items = new AgentDescription[AgentDescriptionCollection.InitialDimension];
            // Starts at -1 so the first MoveNext lands on slot 0.
            index = -1;
        }

		/// <summary>
        /// constructor
        /// </summary>
        /// <param name="initialDimension">Initial collection dimension</param>
        public AgentDescriptionCollection(int initialDimension) 
        {
            // Zero or negative sizes fall back to InitialDimension (10), so the array always has
            // at least one slot.
            if (initialDimension > 0)
            { 
			    items = new AgentDescription[initialDimension];
            }
            else 
            {
                items = new AgentDescription[AgentDescriptionCollection.InitialDimension];
            }
            index = -1;
        }

		/// <summary>
        /// constructor
        /// </summary>
        /// <param name="initialDimension">Initial collection dimension</param>
        /// <param name="incFactor">factor by which the collection grows when it exceeds its current dimension</param>
        public AgentDescriptionCollection(int initialDimension, int incFactor) 
        {
            if (initialDimension > 0)
            {
                items = new AgentDescription[initialDimension];
            }
            else
            {
                items = new AgentDescription[AgentDescriptionCollection.InitialDimension];
            }
            // A factor of zero or less is ignored and the default of 2 stays.
            if (incFactor > 0)
            {
                this.incFactor = incFactor;
            }
            index = -1;
        }

		/// <summary>
        /// Returns the numer of items in the collection
        /// </summary>
        public int Count 
        {
            get { return this.size; }
        }

		/// <summary>
        /// this collection is not synchronized
        /// </summary>
        public bool IsSynchronized 
        {
            get { return false; }
        }

		/// <summary>
        /// returns null
        /// </summary>
        public object SyncRoot 
        {
            get { return this; }
        }

		/// <summary>
        /// Copies the elements of the System.Collections.ICollection into an System.Array, starting at a particular System.Array index.
        /// </summary>
        /// <param name="array">The one-dimensional System.Array that is the destination of the elements copied from System.Collections.ICollection.</param>
        /// <param name="index">The zero-based index in System.Array at which copying begins.</param>
        public void CopyTo(Array array, int index) 
        {
            if (array == null) throw new ArgumentNullException("array", "the argument cannot be null");
            // index must lie inside the array and leave room for all size elements. For a length-5
            // array and index 2, a size of 3 passes and a size of 4 throws.
            if (index < 0) throw new ArgumentOutOfRangeException("index", index, "the index must be >= 0");
            if (array.Length <= index) throw new ArgumentOutOfRangeException("index", index, "index is greater then array Size");
            if (array.Length < index + this.size) throw new ArgumentOutOfRangeException("index", index, "the index value is too forward for the insertion of the elements in the collection");
            if (array.Rank > 1) throw new ArgumentOutOfRangeException("array", array, "the array has more than one dimension");
            for(int i = 0; i < this.size; i++)
            {
                array.SetValue(this.items[i], i + index);
            }
        }
            
		/// <summary>
        /// Returns an System.Collections.IEnumerator object
        /// </summary>
        /// <returns></returns>
        public IEnumerator GetEnumerator() 
        {
            // Each enumeration gets a cursor of its own.
            return ((System.Collections.Generic.IEnumerable<AgentDescription>)new ArraySegment<AgentDescription>(this.items, 0, this.size)).GetEnumerator();
        }

		/// <summary>
        /// Returns the current element in the enumerator
        /// </summary>
        public object Current 
        {
            get 
            {
                // Before the first MoveNext and after the last one this yields null instead of
                // throwing.
                if (!(this.index >= this.size || this.index <= -1)) return this.items[this.index];
                else return null;            
            }
        }

		/// <summary>
        /// Sets the enumerator to its initial position
        /// </summary>
        public void Reset() 
        {
           this.index = -1;
        }

		/// <summary>
        /// Advances the enumerator to the next element of the collection
        /// </summary>
        /// <returns>If the enumerator was successfully advanced to the next element(true), or(false) if the enumerator advanced past the end of the collection.</returns>
        public bool MoveNext() 
        {
            this.index++;
            return (this.index < this.size);
        }

		/// <summary>
        /// Adds a AgentDescription in the collection
        /// </summary>
        /// <param name="item">the item to add</param>
        public void Add(AgentDescription item) 
        {
            if (item == null) throw new ArgumentNullException("item", "cannot Add a null item");
            if (this.size >= items.Length)
            {
                // Grows only when full, to size times incFactor and at least one slot. With 10 items
                // and factor 2 the new array holds 20, and the new item goes into slot 10.
                AgentDescription[] inTmp = new AgentDescription[Math.Max(this.size * this.incFactor, this.size + 1)];
                int i;
                for (i = 0; i < this.size; i++)
                {
                    inTmp[i] = items[i];
                }
                inTmp[i] = item;
                this.size = i + 1;
                items = inTmp;
            }
            else 
            {
                items[this.size++] = item;
            }
        }

		/// <summary>
        /// Add the specified collection
        /// </summary>
        /// <param name="collection">the collection to add to this collection</param>
        public void Add(AgentDescriptionCollection collection) 
        {
            if (collection == null) throw new ArgumentNullException("collection", "cannot Add a null item");
            int i;
            int j;
            int totalSize = this.size + collection.Count;
            i = 0;

            if (totalSize >= items.Length) 
            {
                // Grows to whichever is larger, the combined count or size times incFactor. With
                // 10 items in 10 slots, adding 25 gives 35 slots and adding 3 gives 20.
                int resize = totalSize > (this.size * this.incFactor) ? totalSize : (this.size * this.incFactor);
                AgentDescription[] inTmp = new AgentDescription[resize];

                for(; i < this.size; i++) 
                {
                    inTmp[i] = items[i];
                }
                items = inTmp;
            }

            for (i = this.size, j = 0; i < totalSize; i++) 
            {
                items[i] = collection.items[j];
                j++;
            }

            this.size = totalSize;
        }

		/// <summary>
        /// Removes the specified item
        /// </summary>
        /// <param name="item">the item to remove</param>
        public void Remove(AID item)
        {
            // A null AID removes nothing and raises no error.
            if (item != null)
            {
                int oldPos, newSize;

                // oldPos equal to size means no match has been found yet. Once it points at the
                // first match, every later item is copied one slot left, so only that first match
                // is dropped. Example: [A, B, C, D] without B becomes [A, C, D] with size 3.
                oldPos = newSize = this.size;
                for (int i = 0; i < this.size; i++)
                {
                    if (this.items[i].AID.Equals(item) && oldPos == this.size)
                    {
                        oldPos = i;
                        newSize--;
                    }
                    if (oldPos < i)
                    {
                        this.items[oldPos++] = this.items[i];
                    }
                }
                this.size = newSize;
            }
        }

		/// <summary>
        /// Removes all items in the collection
        /// </summary>
        public void RemoveAll() 
        {
            for(int i = 0; i < this.size; i++) 
            {
                // Clears the references so removed descriptions are no longer held by the array.
                items[i] = null;
            }
            this.size = 0;
            this.index = -1;
        }

		/// <summary>
        /// Determine wether the item specified belongs to this collection
        /// </summary>
        /// <param name="item">the item to check</param>
        /// <returns>TRUE or FALSE</returns>
        public bool Contains(AgentDescription item)
        {
            return  !(this.IndexOf(item) == -1);
        }

		/// <summary>
        /// Determine wether the item specified belongs to this collection
        /// </summary>
        /// <param name="item">the item to check</param>
        /// <returns>TRUE or FALSE</returns>
        public bool Contains(AID item)
        {
            return !(this.IndexOf(item) == -1);
        }

		/// <summary>
        /// Returns the index of the item specified
        /// </summary>
        /// <param name="item">the item whose the index is requested</param>
        /// <returns>the index</returns>
        public int IndexOf(AID item)
        {
            int retVal = -1;
            // The loop does not stop at a match, so the last matching position is returned. With
            // the AID in slots 1 and 4 the result is 4.
            for (int i = 0; i < this.size; i++)
            {
                if (this.items[i].AID.Equals(item)) retVal = i;
            }
            return retVal;
        }

		/// <summary>
        /// Returns the index of the item specified
        /// </summary>
        /// <param name="item">the item whose the index is requested</param>
        /// <returns>the index</returns>
        public int IndexOf(AgentDescription item) 
        {
            int retVal = -1;
            for (int i = 0; i < this.size; i++) 
            {
                // Compares references, not Equals, so an equal but separate description is not
                // found.
                if (this.items[i] == item) retVal = i;      
            }
            return retVal;
        }	

		/// <summary>
        /// returnst the AgentDescription at index position
        /// </summary>
        /// <param name="index">the index position</param>
        /// <returns>AgentDescription</returns>
        public AgentDescription this[int index] 
        {
            get 
            {
                // Only the upper bound is checked here; a negative index reaches the array access
                // and throws there.
                if (index >= this.size)
                    throw new IndexOutOfRangeException(
                        string
                            .Format(
                                "index {0} is greater or equal than the collection Size [{1}]",
                                index, this.size));
                return this.items[index]; 
            } 
            set 
            { 
                if (index >= this.size) 
                    throw new IndexOutOfRangeException(
                        string
                            .Format(
                                "index {0} is greater or equal than the collection Size [{1}]",
                                index, this.size));
                // Keeps the no-null rule that Remove and IndexOf(AID) rely on when they read each
                // item's AID.
                if (value == null) throw new NullReferenceException("Cannot insert a null item into the collection");
                items[index] = value; 
            }
        }
    }
}
