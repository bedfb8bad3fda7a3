using System;
using System.Reflection;
using System.Runtime.Serialization;
using AgentService;

namespace AgentService.Platform.Modules
{	
	/// <summary>
	/// Descriptor of an expander agent template
	/// </summary>
	[ Serializable, DataContract ]
	public class AgentTemplateDescriptor : TypeDescriptor 
	{
		KnowledgeDescriptor[] knowledges;			/// reference to knowledge descriptors array
		BehaviourDescriptor[] behaviours;			/// reference to behaviour descriptors array
		
		/// <summary>
		/// The knowledges array.
		/// </summary>
		[DataMember]
		public KnowledgeDescriptor[] Knowledges
		{
			get { return knowledges; }
			// The setters and the default constructor accept null, so readers of Knowledges and
			// Behaviours should not assume non-null arrays.
			set { knowledges = value; }
		}
		
		/// <summary>
		/// The behaviour array.
		/// </summary>
		[DataMember]
		public BehaviourDescriptor[] Behaviours
		{
			get { return behaviours; }
			set { behaviours = value; }
		}
		
		/// <summary>
		/// Default to allow serialization
		/// </summary>
		public AgentTemplateDescriptor ()
		{	
		}
				
		/// <summary>
		/// Constructor
		/// </summary>
		public AgentTemplateDescriptor ( string name, string assembly, string basename, KnowledgeDescriptor[] knowledges, BehaviourDescriptor[] behaviours )
			: base(name, assembly, 0UL)
		{		
			// Null arrays become empty ones, so both arrays are non-null after any constructor
			// with arguments. The caller's arrays are kept by reference, not copied.
			this.knowledges = knowledges == null ? new KnowledgeDescriptor[0] : knowledges;
			this.behaviours = behaviours == null ? new BehaviourDescriptor[0] : behaviours;
		}
		
		/// <summary>
		/// Constructor
		/// </summary>
		public AgentTemplateDescriptor ( Type type, KnowledgeDescriptor[] knowledges, BehaviourDescriptor[] behaviours )
			: base ( type )
		{
			this.knowledges = knowledges == null ? new KnowledgeDescriptor[0] : knowledges;
			this.behaviours = behaviours == null ? new BehaviourDescriptor[0] : behaviours;
		}
		
		/// <summary>
		/// Constructor
		/// </summary>
		public AgentTemplateDescriptor ( TypeDescriptor type, KnowledgeDescriptor[] knowledges, BehaviourDescriptor[] behaviours )
			: base ( type.FullTypeName, type.AssemblyName, type.PublicKeyToken )
		{
			// A null type throws NullReferenceException in the base call, because its name,
			// assembly and key token are read there.
			this.knowledges = knowledges == null ? new KnowledgeDescriptor[0] : knowledges;
			this.behaviours = behaviours == null ? new BehaviourDescriptor[0] : behaviours;
		}
	}
}
