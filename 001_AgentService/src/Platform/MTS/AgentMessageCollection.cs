using System;
using System.Collections;
using System.Collections.Generic;

namespace AgentService.Platform.MTS {
    [Serializable]
    public class AgentMessageCollection : ICollection, IEnumerator {

        private static readonly int InitialDimension = 10;
        private AgentMessage[] items;
        /// <summary>
        /// Each growth multiplies the capacity by this. For example, 10 becomes 20 and then 40.
        /// </summary>
        private int incFactor = 2;
        private int size = 0;
        private int index = 0;
        #region Constructor
        public AgentMessageCollection() {
            this.items = new AgentMessage[InitialDimension];
            // -1 puts the enumerator before the first element.
            this.index = -1;
        }
        public AgentMessageCollection(int initialDimension) {
            // Zero or a negative value falls back to the default of 10.
            if (initialDimension > 0) {
                this.items = new AgentMessage[initialDimension];
            }
            else {
                this.items = new AgentMessage[InitialDimension];
            }
            this.index = -1;
        }
        public AgentMessageCollection(int initialDimension, int incFactor) {
            if (initialDimension > 0) {
                this.items = new AgentMessage[initialDimension];
            }
            else {
                this.items = new AgentMessage[InitialDimension];
            }
            // Zero or a negative factor keeps the default of 2. A factor of 1 gives a new array no
            // bigger than the old one, and the next Add then writes past its end.
            if (incFactor > 0) {
                this.incFactor = incFactor;
            }
            this.index = -1;
        }
        #endregion
        #region ICollection Members

        public int Count {
             get { return this.size;}
        }

        public bool IsSynchronized {
            get { return false; }
        }

        public object SyncRoot {
            get { return this; }
        }

        public void CopyTo(Array array, int index) {
            if (array == null)
                throw new ArgumentNullException("array", "the argument cannot be null");
            if (index < 0)
                throw new ArgumentOutOfRangeException("index", index, "the index must be >= 0");
            if (array.Length <= index)
                throw new ArgumentOutOfRangeException("index", index, "index is greater then array Size");
            // The target needs room from index through index+Count-1. For example, Count 3 at
            // index 2 needs Length of at least 5.
            if (array.Length < (index + this.size))
                throw new ArgumentOutOfRangeException("index", index, "the index value is too forward for the insertion of the elements in the collection");
            if (array.Rank != 1)
                throw new ArgumentOutOfRangeException("array", array, "the array has more than one dimension");
            for (int i = 0; i < this.size; i++) {
                array.SetValue(this.items[i], index + i);
            }
        }

        #endregion
        #region IEnumerable Members

        public IEnumerator GetEnumerator() {
            // Each enumeration gets a cursor of its own.
            return ((System.Collections.Generic.IEnumerable<AgentMessage>)new ArraySegment<AgentMessage>(this.items, 0, this.size)).GetEnumerator();
        }

        #endregion
        #region IEnumerator Members
        /**
         * the current element
         */
        public object Current {
            get {
                // Before MoveNext, and after the end, this returns null instead of throwing.
                if (index >= size || index <= -1)
                    return null;
                else return this.items[index];
            }
        }
        /**
		 * Sets the enumerator to its initial position, which is before the first element in the collection.
		 */
        public void Reset() {
            this.index = -1;            
        }
        /**
		 * Advances the enumerator to the next element of the collection.
		 * This method returns true if the enumerator was successfully advanced
		 * to the next element; false if the enumerator has passed the end
		 * of the collection. 
         * 
         * @returns  - true if the enumerator was successfully advanced              to the next element, false otherwise 
         */
        public bool MoveNext() {
            this.index++;
            return index < this.size;
        }
        #endregion
        #region Collection Methods

        /**
		 * Adds the specified object to the collection
		 * @param item	the item to add
		 * 
		 * @exception   - ArgumentNullException if the item is null
         */
        public void Add(AgentMessage item) {
            if (item == null)
                throw new ArgumentNullException("item", "cannot Add a null item");
            if (size < items.Length) {
                this.items[size++] = item;
            }
            else {
                // Growth only happens when the array is full, so the new length is size times
                // incFactor, and at least one slot more.
                AgentMessage[] itms = new AgentMessage[Math.Max(size * incFactor, size + 1)];
                //copy old items to new collection
                for ( int i=0;i<size;++i )
                    itms[i] = this.items[i];
                
                itms[size] = item;
                this.size = size + 1;
                this.items = itms;
            }
        }
        /**
		 * Removes the specified item from the collection
		 * @param item	the item to be removed
		 */
        public void Remove(AgentMessage item)
        {
            if (item != null)
            {
                // Removes only the first matching element and shifts the later ones down by one.
                // oldPos records where the match was, and newSize is the new count.
                int oldPos = size;
                int newSize = size;
                for (int i = 0; i < size; i++)
                {
                    if (this.items[i].Equals(item) && oldPos == size)
                    {
                        oldPos = i;
                        newSize--;
                    }
                    if (oldPos < i)
                    {
                        this.items[oldPos++] = this.items[i];
                    }
                }
                if (size > newSize)
                {
                    // Clears the last slot, which is now a duplicate, so the array does not keep a
                    // reference to it.
                    this.items[size - 1] = null;
                }
                size = newSize;
            }
        }
        /** 
		 * Removes all item in the collection
		 */
        public void Clear() {
            // Capacity drops back to the default. The enumerator position is not reset.
            this.items = new AgentMessage[InitialDimension];
            this.size = 0;
        }
        /**
		 * Determines whether the collection contains a specific element.
		 * @param item the element to find
		 */
        public bool Contains( AgentMessage item) {
            return IndexOf( item )!=-1;
        }

        /// <summary>
        /// Returns the last matching index, not the first. Calls Equals on each stored item, so a
        /// null argument simply finds nothing.
        /// </summary>
        public int IndexOf(AgentMessage item) {
            int result = -1;
            for (int i = 0; i < this.size; i++) {
                if (this.items[i].Equals(item))
                    result = i;
            }
                return result;
        }
        
        #endregion
        /// <summary>
        /// indexer for the collention
        /// </summary>
        public AgentMessage this[int index] {
            get {
                // Only the upper bound is checked. A negative index fails inside the array access.
                if (index >= size)
                    throw new IndexOutOfRangeException(string.Format(
                        "index {0} is greater or equal than the collection Size [{1}]",
                         index, size));
                return this.items[index];
            }
            set
            {
                if (index >= size)
                    throw new IndexOutOfRangeException(string.Format(
                        "index {0} is greater or equal than the collection Size [{1}]",
                        index, size));
                if (value == null)
                    throw new NullReferenceException("Cannot insert a null item into the collection");
                this.items[index] = value;
            }
        }
    }
}
