using System;
using System.Collections;
using System.Runtime.Serialization;

namespace AgentService.Platform.MTS
{
	/// <summary>
	/// Summary description for Message Body.
	/// </summary>
	[Serializable()]
	[DataContract()]
	public class MessageBody: IEnumerable
	{
		/// <summary>
		/// Shared with any body passed to RestoreFrom without duplication, so changes through
		/// either body show in both.
		/// </summary>
		internal MessageBodyItemCollection bodyItems;

		[DataMember()]
		public MessageBodyItemCollection BodyItems
		{
			get
			{
				return bodyItems;
			}
			set
			{
				bodyItems = value;
			}
		}

		//implementation of the GetEnumerator
		//thank to the IEnumerable interface
		public IEnumerator GetEnumerator()
		{
			// Enumerates the MessageBodyItem entries, not the bare instances.
			return this.bodyItems.GetEnumerator();
		}

		/// <summary>
		/// Constructor
		/// </summary>
		public MessageBody()
		{
			this.bodyItems = new MessageBodyItemCollection();
		}

		/// <summary> 
		/// Reconstruct a MessageBody object, serialized
		/// </summary>
		public MessageBody(SerializationInfo info, StreamingContext context)
		{
			// Reads the same "bodyItems" key that GetObjectData writes; renaming one side breaks
			// deserialization.
			bodyItems = (MessageBodyItemCollection) info.GetValue("bodyItems",typeof(MessageBodyItemCollection));
		}

		/// <summary> 
		/// Serializes a MessageBody object
		/// </summary>
		public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			info.AddValue("bodyItems",this.bodyItems);
		}

		/// <summary>
		/// Add a id-instance to the HashTable
		/// </summary>
		/// <param name="itemId"> the id of the instance</param>
		/// <param name="instance"> the instance</param>
		public void Add(string itemId, object instance)
		{
			// The instance must not be null, because its runtime type is recorded in the item.
			MessageBodyItem item = new MessageBodyItem(itemId,instance.GetType(),instance);
			this.bodyItems.Add(item);
		}

		/// <summary>
		/// Restore a body
		/// </summary>
		/// <param name="body">The body</param>
		/// <param name="bDuplicate">Indentify if the body has to be duplicate or only assigned</param>
		public void RestoreFrom(MessageBody body, bool bDuplicate)
		{
			// When duplicating, the items are copied one by one into this body's own collection,
			// so later adds or removes on either body stay separate. The items themselves are
			// still shared.
			if(bDuplicate)
			{
				this.bodyItems.Clear();

				// assign only Pointers
				foreach(MessageBodyItem item in body)
					this.bodyItems.Add(item);
			}
			else
			{
				// Without duplication, both bodies refer to the same collection object.
				this.bodyItems = body.bodyItems;
			}
		}

		/// <summary>
		/// Remove an instance
		/// </summary>
		/// <param name="itemId"> the id of the instance</param>
		public void Remove(string itemId)
		{
			this.bodyItems.Remove(itemId);
		}

		// Item indexer
		/// <summary>
		/// Item indexer
		/// </summary>
		/// <param name="itemId">The index item</param>
		/// <returns> the item choosen </returns>
		public object this[string itemId]  
		{
			get
			{
				return this.bodyItems[itemId].Instance;
			}
			set
			{
				// get item and substitute instance value
				MessageBodyItem item = new MessageBodyItem(itemId,value.GetType(),value);
				// The whole item is replaced, so the stored type follows the new value's runtime
				// type. A null value throws.
				this.bodyItems[itemId] = item;
			}
		}
	}
}
