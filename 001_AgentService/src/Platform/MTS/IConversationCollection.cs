using System;
using System.Collections;

namespace AgentService.Platform.MTS
{
    /// <summary>
    /// Same growable array as the agent description collection, but every member locks syncObject.
    /// Only DataMember fields are serialized, the enumerator index among them, so a deserialized
    /// copy resumes at the same cursor position. GetEnumerator hands out a cursor of its own to each
    /// enumeration.
    /// </summary>
    [System.Runtime.Serialization.DataContract]
    public class IConversationCollection : ICollection, IEnumerator
    {
        /* the object used to synchronize the access */
        private object syncObject;
        /* the collections of items*/
        [System.Runtime.Serialization.DataMember]
        private IConversation[] items;
        /* the initial dimension of the collection */
        static readonly int InitialDimension = 10;
        /* factor by which the container grows */
        [System.Runtime.Serialization.DataMember]
        private int incFactor = 2;
        /* the size of the valid portion of the collection */
        [System.Runtime.Serialization.DataMember]
        private int size = 0;
        /* index for IEnumerator */
        [System.Runtime.Serialization.DataMember]
        private int index = 0;

        /// <summary>
        /// constructor
        /// </summary>
        public IConversationCollection()
        {
            // Created in every constructor. The field is not a DataMember, so it must also be
            // rebuilt after deserialization.
            syncObject = new object();
            items = new IConversation[IConversationCollection.InitialDimension];
            index = -1;
        }

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="initialDimension">Initial collection dimension</param>
        public IConversationCollection(int initialDimension)
        {
            syncObject = new object();
            // Zero or negative sizes fall back to InitialDimension (10).
            if (initialDimension > 0)
            {
                items = new IConversation[initialDimension];
            }
            else
            {
                items = new IConversation[IConversationCollection.InitialDimension];
            }
            index = -1;
        }

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="initialDimension">Initial collection dimension</param>
        /// <param name="incFactor">factor by which the collection grows when it exceeds its current dimension</param>
        public IConversationCollection(int initialDimension, int incFactor)
        {
            syncObject = new object();
            if (initialDimension > 0)
            {
                items = new IConversation[initialDimension];
            }
            else
            {
                items = new IConversation[IConversationCollection.InitialDimension];
            }
            // A factor of zero or less is ignored and the default of 2 stays.
            if (incFactor > 0)
            {
                this.incFactor = incFactor;
            }
            index = -1;
        }

        [System.Runtime.Serialization.OnDeserialized]
        private void OnDeserialized(System.Runtime.Serialization.StreamingContext context)
        {
            // The data contract serializer does not run constructors. Without this, syncObject
            // would be null and the first lock would throw ArgumentNullException.
            this.syncObject = new object();
        }

        /// <summary>
        /// Returns the numer of items in the collection
        /// </summary>
        public int Count
        {
            get { return this.size; }
        }

        /// <summary>
        /// this collection is synchronized
        /// </summary>
        public bool IsSynchronized
        {
            // Reported true because each member takes SyncRoot itself. A sequence of calls, such
            // as a whole foreach, is still not atomic.
            get { return true; }
        }

        /// <summary>
        /// returns the object used to synchronize the access
        /// </summary>
        public object SyncRoot
        {
            get { return this.syncObject; }
        }

        /// <summary>
        /// Copies the elements of the System.Collections.ICollection into an System.Array, starting at a particular System.Array index.
        /// </summary>
        /// <param name="array">The one-dimensional System.Array that is the destination of the elements copied from System.Collections.ICollection.</param>
        /// <param name="index">The zero-based index in System.Array at which copying begins.</param>
        public void CopyTo(Array array, int index)
        {
            lock (this.syncObject)
            {
                if (array == null) throw new ArgumentNullException("array", "the argument cannot be null");
                // The target must be one-dimensional and hold all size items from index on. For
                // example, length 5 with index 2 fits three items but not four.
                if (index < 0) throw new ArgumentOutOfRangeException("index", index, "the index must be >= 0");
                if (array.Length <= index) throw new ArgumentOutOfRangeException("index", index, "index is greater then array Size");
                if (array.Length < index + this.size) throw new ArgumentOutOfRangeException("index", index, "the index value is too forward for the insertion of the elements in the collection");
                if (array.Rank > 1) throw new ArgumentOutOfRangeException("array", array, "the array has more than one dimension");
                for (int i = 0; i < this.size; i++)
                {
                    array.SetValue(this.items[i], i + index);
                }
            }
        }

        /// <summary>
        /// Returns an System.Collections.IEnumerator object
        /// </summary>
        /// <returns></returns>
        public IEnumerator GetEnumerator()
        {
            // Each caller gets a cursor of its own.
            lock (this.syncObject)
            {
                return ((System.Collections.Generic.IEnumerable<IConversation>)new ArraySegment<IConversation>(this.items, 0, this.size)).GetEnumerator();
            }
        }

        /// <summary>
        /// Returns the current element in the enumerator
        /// </summary>
        public object Current
        {
            get
            {
                lock (this.syncObject)
                {
                    // Yields null before the first MoveNext and past the end.
                    if (!(this.index >= this.size || this.index <= -1)) return this.items[this.index];
                    return null;
                }
            }
        }

        /// <summary>
        /// Sets the enumerator to its initial position
        /// </summary>
        public void Reset()
        {
            lock (this.syncObject)
            {
                this.index = -1;
            }
        }

        /// <summary>
        /// Advances the enumerator to the next element of the collection
        /// </summary>
        /// <returns>If the enumerator was successfully advanced to the next element(true), or(false) if the enumerator advanced past the end of the collection.</returns>
        public bool MoveNext()
        {
            // Each step takes the lock on its own. Another thread can add or remove between
            // MoveNext and Current and shift what the cursor points at.
            lock (this.syncObject)
            {
                this.index++;
                return (this.index < this.size);
            }
        }

        /// <summary>
        /// Adds a IConversation in the collection
        /// </summary>
        /// <param name="item">the item to add</param>
        public void Add(IConversation item)
        {
            lock (this.syncObject)
            {
                if (item == null) throw new ArgumentNullException("item", "cannot Add a null item");
                if (this.size >= items.Length)
                {
                    // Grows only when full, to size times incFactor and at least one slot. 10 items
                    // with factor 2 become 20 slots, with the new item in slot 10.
                    IConversation[] inTmp = new IConversation[Math.Max(this.size * this.incFactor, this.size + 1)];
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
        }

        /// <summary>
        /// Removes the specified item
        /// </summary>
        /// <param name="item">the item to remove</param>
        public void Remove(IConversation item)
        {
            lock (this.syncObject)
            {
                if (item != null)
                {
                    int oldPos, newSize;

                    // oldPos equal to size marks that no match has been found yet. After the first
                    // reference match, each later item moves one slot left, so only that first
                    // occurrence is dropped.
                    oldPos = newSize = this.size;
                    for (int i = 0; i < this.size; i++)
                    {
                        if (this.items[i] == item && oldPos == this.size)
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
        }

        /// <summary>
        /// Removes the conversation with the specified id
        /// </summary>
        /// <param name="convId">the id of the conversation to remove</param>
        public void Remove(string convId)
        {
            lock (this.syncObject)
            {
                if (convId != null)
                {
                    int oldPos, newSize;

                    oldPos = newSize = this.size;
                    for (int i = 0; i < this.size; i++)
                    {
                        // Every stored conversation needs a non-null ConvId, because Equals is
                        // called on the stored value, not on convId. A null convId removes
                        // nothing.
                        if (this.items[i].ConvId.Equals(convId) && oldPos == this.size)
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
        }

        /// <summary>
        /// Determine wether the item specified belongs to this collection
        /// </summary>
        /// <param name="item">the item to check</param>
        /// <returns>TRUE or FALSE</returns>
        public bool Contains(IConversation item)
        {
            lock (this.syncObject)
            {
                // IndexOf takes the same lock again. Monitor locks are re-entrant, so this does
                // not deadlock.
                return !(this.IndexOf(item) == -1);
            }
        }

        /// <summary>
        /// Returns the index of the item specified
        /// </summary>
        /// <param name="item">the item whose the index is requested</param>
        /// <returns>the index</returns>
        public int IndexOf(IConversation item)
        {
            lock (this.syncObject)
            {
                int retVal = -1;
                for (int i = 0; i < this.size; i++)
                {
                    // Compares references, and the loop keeps going after a match, so the last
                    // matching position is returned.
                    if (this.items[i] == item) retVal = i;
                }
                return retVal;
            }
        }

        /// <summary>
        /// returns the IConversation at index position
        /// </summary>
        /// <param name="index">the index position</param>
        /// <returns>IConversation</returns>
        public IConversation this[int index]
        {
            get
            {
                lock (this.syncObject)
                {
                    // Only the upper bound is checked; a negative index throws from the array
                    // access.
                    if (index >= this.size)
                        throw new IndexOutOfRangeException(
                            string
                                .Format(
                                    "index {0} is greater or equal than the collection Size [{1}]",
                                    index, this.size));
                    return this.items[index];
                }
            }
            set
            {
                lock (this.syncObject)
                {
                    if (index >= this.size)
                        throw new IndexOutOfRangeException(
                            string
                                .Format(
                                    "index {0} is greater or equal than the collection Size [{1}]",
                                    index, this.size));
                    // Null is refused so that Remove(string) can read ConvId on every stored item.
                    if (value == null) throw new NullReferenceException("Cannot insert a null item into the collection");
                    items[index] = value;
                }
            }
        }
    }
}
