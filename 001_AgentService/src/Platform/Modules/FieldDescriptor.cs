using System;

namespace AgentService.Platform.Modules
{
	/// <summary>
	/// Describes a field: its name, type and kind of access.
	/// </summary>
    [Serializable]
    [System.Runtime.Serialization.DataContract]
    public class FieldDescriptor
	{
		/* the name of the field */
		private string name;
		/* either ReadOnly or ReadWrite*/
		private AccessType accessType;
		/* the type descriptor */
		private TypeDescriptor type;

        /// <summary>
        /// Name property
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public string Name
        {
            get
            {
                return this.name;
            }
            set
            {
                this.name = value;
            }
        }

        /// <summary>
        /// Device Field Access kind (eitehr ReadOnly or ReadWrite)
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public FieldDescriptor.AccessType Access
        {
            get
            {
                return this.accessType;
            }
            set
            {
                this.accessType = value;
            }
        }

        /// <summary>
        /// Type of the field.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public TypeDescriptor Type
        {
            get
            {
                return this.type;
            }
            set
            {
                this.type = value;
            }
        }



        /// <summary>
        /// Costructor
        /// </summary>
        public FieldDescriptor()
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="name">the field name</param>
        /// <param name="type">the TypeDescriptor of the field</param>
        /// <param name="act">the AccessType the field allows (RW,RO)</param>
        public FieldDescriptor(string name, TypeDescriptor type, AccessType act)
		{
			// Checks run in order, so a null name is reported before a null type.
			if (name == null) throw new ArgumentNullException("name", "field name cannot be null");
			this.name		= name;

			if (type == null) throw new ArgumentNullException("type", "type descriptor cannot be null");
			this.type	= type;

			this.accessType   = act;

		}

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="name">the field name</param>
        /// <param name="type">the Type of the field</param>
        /// <param name="act">the AccessType the field allows (RW,RO)</param>
		public FieldDescriptor(string name, System.Type type, AccessType act)
		{
			if (name == null) throw new ArgumentNullException("name", "field name cannot be null");
			this.name		= name;

			if (type == null) throw new ArgumentNullException("type", "type information cannot be null");
			// Each call builds a fresh TypeDescriptor, so two fields made from the same
			// System.Type hold different descriptor instances.
			this.type	= new TypeDescriptor(type);
	
			this.accessType   = act;

		}

        /// <summary>
        /// Enumaration of field access types
        /// </summary>
        [Flags]
        public enum AccessType
        {
            /// <summary>
            /// ReadWrite equals ReadOnly | WriteOnly, so a test like (Access &amp; ReadOnly) != 0
            /// also accepts ReadWrite. The value 0 has no name, and the parameterless constructor
            /// leaves Access at 0.
            /// </summary>
            ReadOnly = 0x01,
            WriteOnly = 0x02,
            ReadWrite = 0x03
        }

        /// <summary>
        /// Indicates whether this instance and a specified object are equal. 
        /// Two FieldDescriptor are equal iff they have the same name, type, and type of access
        /// </summary>
        /// <param name="obj">The FieldDescriptor to compare with the current instance.</param>
        /// <returns>true if obj equals the type and value of this instance; otherwise, false.</returns>
        public override bool Equals(object obj)
        {
            FieldDescriptor other	= obj as FieldDescriptor;

            if (other != null)
            {
                // Names and type descriptors compare by value.
                return name == other.Name && 
                    object.Equals(type, other.Type) &&
                    this.accessType == other.Access; 
            }
        
            return false;
        }
        /// <summary>
        /// Returns is an hash value
        /// </summary>
        /// <returns>a hash value</returns>
        public override int GetHashCode()
        {
            // Throws NullReferenceException when name or type is null, as after the parameterless
            // constructor. Fields equal under Equals share name, type and access, so they hash
            // alike.
            return accessType.GetHashCode() * name.GetHashCode() * type.GetHashCode();
        }
    }

}
