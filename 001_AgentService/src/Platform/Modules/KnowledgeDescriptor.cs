using System;
using System.Reflection;
using System.Runtime.Serialization;
using AgentService;

namespace AgentService.Platform.Modules
{		
	/// <summary>
	/// Descriptor of a knowledge class
	/// </summary>
	[ Serializable, DataContract ]
	public class KnowledgeDescriptor : TypeDescriptor
	{
		FieldDescriptor[] items;				/// reference to the knowledge fields
		
		/// <summary>
		/// The knowledge fields.
		/// </summary>		
		[DataMember]
		public FieldDescriptor[] Items
		{
			get { return items; }
			// The setter and the default constructor skip the null check, so Items can still be
			// null after assignment or deserialization.
			set { items = value; }
		}
		
		/// <summary>
		/// Default to allow serialization
		/// </summary>
		public KnowledgeDescriptor ()
		{
		}
				
		/// <summary>
		/// Constructor
		/// </summary>
		public KnowledgeDescriptor ( string name, string assembly, FieldDescriptor[] items )
			: base(name, assembly, 0UL)
		{		
			// Unlike the behaviour and template descriptors, a null array is rejected here instead
			// of being replaced. An empty array is accepted.
			if ( items == null )
				throw new ArgumentNullException ( "items", "knowledge field array cannot be null" );
			this.items = items;
		}
		
		/// <summary>
		/// Constructor
		/// </summary>
		public KnowledgeDescriptor ( Type type, FieldDescriptor[] items )
			: base ( type )
		{
			if ( items == null )
				throw new ArgumentNullException ( "items", "knowledge field array cannot be null" );
			this.items = items;
		}
		
		/// <summary>
		/// Constructor
		/// </summary>
		public KnowledgeDescriptor ( TypeDescriptor type, FieldDescriptor[] items )
			: base ( type.FullTypeName, type.AssemblyName, type.PublicKeyToken )
		{
			// A null type fails in the base call with NullReferenceException, before this
			// ArgumentNullException check is reached.
			if ( items == null )
				throw new ArgumentNullException ( "items", "knowledge field array cannot be null" );
			this.items = items;
		}
	}
}
