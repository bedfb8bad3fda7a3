using System;
using System.Linq;
using System.IO;
using System.Runtime.Serialization;

namespace AgentService.Platform.MTS
{
    /// <summary>
    /// Provides a single key/value pair that can be added
    /// and retrieved from a <see cref="MessageBody">MessageBody</see>.
    /// </summary>
	[Serializable]
    [DataContract]
	public class MessageBodyItem
	{
		protected string	identifier;
		protected Type		type;
		protected object	instance;

        /// <summary>
        /// The identifier of this item
        /// </summary>
        [DataMember]
        public string Identifier
        {
            get { return this.identifier; }
            set { this.identifier = value; }
        }

        /// <summary>
        /// The type of the item
        /// </summary>
        public Type Type
        {
            get { return this.type; }
            set { this.type = value; }
        }

        /// <summary>
        /// The actual object
        /// </summary>
        public object Instance
        {
            get { return this.instance; }
            set {
                // Assigns the value only if the type matches the current one
                if (value.GetType().Equals(this.type)) { this.instance = value; }
                else { throw new ArgumentException("Cannot assign an object: type mismatch.", "Instance"); }
            }
        }

        /// <summary>
        /// Support for XML serialization: name of the class type
        /// </summary>
        [DataMember]
        public string TypeString
        {
            get
            {
                // Requires type to be set. A default-constructed item has none yet.
                return this.type.FullName;
            }
            set
            {
                // Retrieves the type info
                Type newType = Type.GetType(value);
                if (newType != null) this.type = newType;
            }
        }

        /// <summary>
        /// Support for XML serialization: string representation of the instance
        /// </summary>
        [DataMember]
        public string InstanceString 
        {
            get
            {
                // Serializes the object and encode in Base64 the output
                MemoryStream stream = new MemoryStream();
                CompactFormatter.CompactFormatterPlus formatter = new CompactFormatter.CompactFormatterPlus();
                // MemoryStream.ToArray still works after Close, so closing first does not lose the
                // buffer.
                formatter.Serialize(stream, this.instance);
                stream.Close();
                byte[] buffer = stream.ToArray();

                return Convert.ToBase64String(buffer);
            }
            set
            {
                // Decodes the Base64 string
                byte[] buffer = Convert.FromBase64String(value);

                // Deserializes the object
                MemoryStream stream = new MemoryStream(buffer);
                stream.Position = 0;
                CompactFormatter.CompactFormatterPlus formatter = new CompactFormatter.CompactFormatterPlus();
                this.instance = formatter.Deserialize(stream);
                stream.Close();
                
                // Retrieves the type
                this.type = this.instance.GetType();
            }
        }

        #region Constructors
		/// <summary>
		/// Create an item
		/// </summary>
		public MessageBodyItem()
		{
			this.identifier = null;
			this.type		= null;
			this.instance	= null;
		}

        /// <summary>
        /// Construct an item with parameters
        /// </summary>
        /// <param name="identifier">Item identifier</param>
        /// <param name="type">The type of the item</param>
        /// <param name="instance">The actual object</param>
		public MessageBodyItem(string identifier, Type type, object instance)
		{
			// Type and instance must match
			if (!type.IsSerializable) throw new ArgumentException("the type of the item is not serializable", "type");
			// IsInstanceOfType accepts subclasses, and a null instance fails this check.
			if (!type.IsInstanceOfType(instance)) throw new ArgumentException("the instance is not of the provided type", "instance");

			this.identifier		= identifier;
			this.type			= type;
			this.instance		= instance;
		}

        /// <summary>
        /// Construct an item by deserialization
        /// </summary>
        public MessageBodyItem(SerializationInfo info, StreamingContext context)
        {
            // The keys must match the names written in GetObjectData.
            this.identifier = (string)info.GetValue("identifier", typeof(string));
            this.type = (Type)info.GetValue("type", typeof(Type));
            this.instance = info.GetValue("instance", typeof(object));
        }
        #endregion

        #region ISerializable members
        /// <summary>
        /// Serializes the MessageBodyItem object
        /// </summary>
        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Adds standard values
            info.AddValue("identifier", this.identifier);
            info.AddValue("type", this.type);
            info.AddValue("instance", this.instance);
        }
        #endregion
    }
}
