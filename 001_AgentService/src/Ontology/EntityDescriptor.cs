/*
 * Describes an ontology entity by its type name, CLR type and schema, holding one SlotDescriptor
 * for each name the schema lists.
 */
using System;
using System.Collections;

using AgentService.Ontology.Schema;

namespace AgentService.Ontology {
	public class EntityDescriptor {
    private String typeName = null;
		private Type type = null;
    private ObjectSchema schema = null;
    private ArrayList slots = new ArrayList();

    /// <summary>
    /// Leaves the name, type and schema null and the slot list empty.
    /// </summary>
    public EntityDescriptor() {}

    public EntityDescriptor(String typeName, Type type, ObjectSchema schema) {
      this.typeName = typeName;
      this.type = type;
      this.schema = schema;

      ObjectSchema slotSchema;
      // The schema must not be null here; slots are added in the order GetNames returns them.
      foreach ( String name in this.schema.GetNames() ) {
        slotSchema = this.schema.GetSchema(name);
        this.slots.Add( new SlotDescriptor(name, slotSchema.GetType(), slotSchema, schema ) );
      }
    }

    public String TypeName {
      get { return typeName; }
    }

		public Type Class {
      get { return type; }
    }

    public ObjectSchema Schema {
      get { return schema; }
    }

    public ArrayList Slots {
      get { return slots; }
      set { slots = value; }
    }
  }
}
