using System;
using AgentService.Ontology.Schema;

namespace AgentService.Ontology
{
	/// <summary>
	/// Describes one slot of an ontology type: its name, the type given for it, its schema, and
	/// whether the owning schema makes it mandatory.
	/// </summary>
	public class SlotDescriptor
	{
		private string name;
		private Type type;
		private ObjectSchema schema;
		private ObjectSchema owner;

		public SlotDescriptor(string name, Type type, ObjectSchema slotSchema, ObjectSchema ownerSchema)
		{
			this.name = name;
			this.type = type;
			this.schema = slotSchema;
			this.owner = ownerSchema;
		}

		public string Name
		{
			get { return name; }
		}

		public Type Class
		{
			get { return type; }
		}

		public ObjectSchema Schema
		{
			get { return schema; }
		}

		public bool Mandatory
		{
			get { return owner.IsMandatory(name); }
		}
	}
}
