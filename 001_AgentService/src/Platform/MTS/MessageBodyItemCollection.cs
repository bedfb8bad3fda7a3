using System;
using System.Collections;
using System.Collections.Generic;

namespace AgentService.Platform.MTS
{
	/// <summary>
	/// The items of a MessageBody, kept in the order added and looked up by identifier.
	/// </summary>
	[Serializable]
	public class MessageBodyItemCollection : IEnumerable
	{
		private List<MessageBodyItem> items;

		public MessageBodyItemCollection()
		{
			this.items = new List<MessageBodyItem>();
		}

		public IEnumerator GetEnumerator()
		{
			return this.items.GetEnumerator();
		}

		public void Add(MessageBodyItem item)
		{
			if (item == null) throw new ArgumentNullException("item", "cannot Add a null item");
			this.items.Add(item);
		}

		public void Clear()
		{
			this.items.Clear();
		}

		/// <summary>
		/// Removes the first item with the given identifier; an unknown one removes nothing.
		/// </summary>
		public void Remove(string itemId)
		{
			int i = IndexOf(itemId);
			if (i != -1) this.items.RemoveAt(i);
		}

		/// <summary>
		/// Get yields null for an unknown identifier; set replaces the item with that identifier,
		/// or adds it when there is none.
		/// </summary>
		public MessageBodyItem this[string itemId]
		{
			get
			{
				int i = IndexOf(itemId);
				return i == -1 ? null : this.items[i];
			}
			set
			{
				if (value == null) throw new NullReferenceException("Cannot insert a null item into the collection");
				int i = IndexOf(itemId);
				if (i == -1) this.items.Add(value);
				else this.items[i] = value;
			}
		}

		private int IndexOf(string itemId)
		{
			return this.items.FindIndex(item => item.Identifier == itemId);
		}
	}
}
