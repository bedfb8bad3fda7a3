using System;
using System.Reflection;
using System.Runtime.Serialization;
using AgentService;

namespace AgentService.Platform.Modules
{		
	/// <summary>
	/// Descriptor of a behaviour class
	/// </summary>
	[ Serializable, DataContract ]
	public class BehaviourDescriptor : TypeDescriptor
	{
		FieldDescriptor[] knowledges;				/// reference to the knowledge fields
		
		/// <summary>
		/// The list of knowledges to use
		/// </summary>		
		[DataMember]
		public FieldDescriptor[] Knowledges
		{
			get { return knowledges; }
			set { knowledges = value; }
		}
		
		/// <summary>
		/// Default to allow serialization
		/// </summary>
		public BehaviourDescriptor ()
		{
		
		}
				
		/// <summary>
		/// Constructor
		/// </summary>
		public BehaviourDescriptor ( string name, string assembly, FieldDescriptor[] knowledges )
			: base(name, assembly, 0UL)
		{		
			// A null knowledge array becomes an empty one, so a descriptor built with arguments
			// never holds null. The default constructor and the setter can still leave it null.
			this.knowledges = knowledges == null ? new FieldDescriptor[0] : knowledges;			
		}
		
		/// <summary>
		/// Constructor
		/// </summary>
		public BehaviourDescriptor ( Type type, FieldDescriptor[] knowledges )
			: base ( type )
		{
			this.knowledges = knowledges == null ? new FieldDescriptor[0] : knowledges;
		}
		
		/// <summary>
		/// Constructor
		/// </summary>
		public BehaviourDescriptor ( TypeDescriptor type, FieldDescriptor[] knowledges )
			: base ( type.FullTypeName, type.AssemblyName, type.PublicKeyToken )
		{
			// The base call reads type's members, so a null type throws NullReferenceException
			// before this body runs.
			this.knowledges = knowledges == null ? new FieldDescriptor[0] : knowledges;
		}		
	}
}
