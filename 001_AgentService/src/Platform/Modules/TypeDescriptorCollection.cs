/*
 * Growable array of non-null TypeDescriptor items. Add appends and enlarges the backing array when
 * it is full, Count reports how many items are stored, and the indexer reads or replaces only
 * positions already filled.
 */
using System;

namespace AgentService.Platform.Modules
{
	/// <summary>
	/// Array-backed list of TypeDescriptor, in the shape of the other platform collections.
	/// </summary>
	[Serializable]
	public class TypeDescriptorCollection
	{
		static readonly int InitialDimension=10;
		private TypeDescriptor[] items;
		private int incFactor=2;
		private int size = 0;

		public TypeDescriptorCollection()
		{
			this.items = new TypeDescriptor[InitialDimension];
		}

		public TypeDescriptorCollection(int initialDimension)
		{
			// A zero or negative dimension falls back to 10, so the array always has at least one
			// slot.
			if (initialDimension > 0)
				this.items = new TypeDescriptor[initialDimension];
			else
				this.items = new TypeDescriptor[InitialDimension];
		}

		public TypeDescriptorCollection(int initialDimension, int incFactor)
			: this(initialDimension)
		{
			// A zero or negative factor leaves the default of 2.
			if (incFactor > 0)
				this.incFactor = incFactor;
		}

		public int Count 
		{
			get 
			{
				return this.size;
			}
		}

		public void Add(TypeDescriptor item) 
		{
			int i;

			if (item == null)
				throw new ArgumentNullException("item", "cannot Add a null item");

			if (this.size >= items.Length)
			{
				// With factor 1, size times 1 would not grow the array, so Math.Max forces at
				// least one new slot: a full array of 10 grows to 20 with factor 2, or to 11 with
				// factor 1.
				TypeDescriptor[] newItems = new TypeDescriptor[Math.Max(this.size*incFactor, this.size+1)];

				for (i=0; i < size; i++)
				{
					newItems[i] = items[i];
				}
				// After the copy loop, i equals size, so the new item lands just past the copied
				// ones and size becomes size plus 1.
				newItems[i] = item;

				this.size = i+1;
				items = newItems;
			}
			else
			{
				items[this.size++] = item;
			}
		}

		public TypeDescriptor this[int index] 
		{
			get 
			{
				// Only the upper bound is checked here. A negative index is refused by the array
				// access itself, with the same exception type.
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
	}
}
