/*
 * Narrows a TypeDescriptorCollection so that elements read by index come back cast to
 * OntologyTypeDescriptor.
 */
using System;
using AgentService.Platform.Modules;
using AgentService.Platform.AMS;
using AgentService.Ontology.Schema;
using AgentService.Ontology.Schema.Abstract;

namespace AgentService.Ontology
{
	/// <summary>
	/// Type descriptor collection.
	/// </summary>
	[Serializable()]
	public class OntologyTypeDescriptorCollection : AgentService.Platform.Modules.TypeDescriptorCollection
	{
		public OntologyTypeDescriptorCollection() : base()
		{
		}

		public OntologyTypeDescriptorCollection(int initialDimension) : base(initialDimension)
		{
		}

		public OntologyTypeDescriptorCollection(int initialDimension, int incFactor) : base(initialDimension, incFactor)
		{
		}

		/// <summary>
		/// Hides the base indexer; casting this to the base type reaches the base indexer, and a
		/// stored element that is not an OntologyTypeDescriptor makes the getter throw
		/// InvalidCastException.
		/// </summary>
		public new TypeDescriptor this[int index] 
		{
			get 
			{
				return (OntologyTypeDescriptor)((TypeDescriptorCollection) this)[index];
			}

			set 
			{
				((TypeDescriptorCollection) this)[index] = value;
			}
		}
	}
}
