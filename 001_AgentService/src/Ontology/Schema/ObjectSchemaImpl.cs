namespace AgentService.Ontology.Schema
{
	using System;
	using System.Collections;
	using AgentService.Ontology.Schema.Abstract;
	using AgentService.Ontology.Validation;
	
	/// <summary>
	///  A class implementing the ObjectSchema interface
	/// </summary>
	public class ObjectSchemaImpl :ObjectSchema
	{
		
		/// <summary>
		/// Serializable so a schema's slot table can be copied or persisted together with the
		/// schema that holds it.
		/// </summary>
		[Serializable]
		private class SlotDescriptor
		{
				
			
			public string name = null;
			
			
			public ObjectSchema schema = null;
			
			
			/// <summary>
			/// Holds ObjectSchema.mandatory or ObjectSchema.optional; only an exact match with
			/// mandatory makes IsMandatory return true.
			/// </summary>
			public int optionality = 0;
			
			public SlotDescriptor(string name, ObjectSchema schema, int optionality)
			{
				this.name = name;
				this.schema = schema;
				this.optionality = optionality;
			}
		}
		
		
		/// <summary>
		/// A Hashtable object to store all the different SlotDescriptor objects
		/// </summary>
		private Hashtable slots;
		
		/// <summary>
		/// A ArrayList object to store the slot names
		/// </summary>
		private ArrayList slotNames;
		
		/// <summary>
		/// A ArrayList object to store the superSchemes
		/// </summary>
		private ArrayList superSchemas;
		
		/// <summary>
		/// A Hashtable object to store all the different Facet objects
		/// </summary>
		private Hashtable facets;
		
		/// <summary>
		///  A string which represents the name of the type
		/// </summary>
		private string typeName = null;
		
		/// <summary>
		/// It build an ObjectSchema object starting from an initial typeName which represents the name of the 
		/// type
		/// </summary>
		public readonly static ObjectSchemaImpl baseSchema = new ObjectSchemaImpl();
		
		/// <summary>
		/// a constructor
		/// </summary>
		private ObjectSchemaImpl()
		{
			// Only the private constructor sets the name to ObjectSchema.base_name, and it runs
			// once, for the static baseSchema instance.
			try
			{
				typeName = ObjectSchema.base_name;
			}
			catch (System.Exception e)
			{
                throw new OntologyException("Unable to create a ObjectSchema: " + e.ToString());
			}
		}
		
		/// <summary>
		/// A protected constructor 
		/// </summary>
		/// <param name="typeName">a string which represents the name of the type</param>
		protected ObjectSchemaImpl(string typeName)
		{
			try
			{
				this.typeName = typeName;
			}
			catch (System.Exception e)
			{
				throw new OntologyException("Unable to create a ObjectSchema with name " + typeName + ": " + e.ToString());
			}
		}
		
		/// <summary>
		/// It add the name of a new slot, associates with his slotSchema and returns how much this slot is
		/// mandatory for satisfying a certain optionality
		/// </summary>
		/// <param name="name">a string which represents the name of the slot name</param>
		/// <param name="slotSchema">the schema slotSchema</param>
		/// <param name="optionality">this value represents how much the slot is mandatory</param>
		public override void  Add(string name, ObjectSchema slotSchema, int optionality)
		{
			try
			{
				// Slots and slotNames are created together on the first Add, so a schema with no
				// slots keeps both null and every reader must check for null.
				if (slots == null)
				{
					slots = new Hashtable();
					slotNames = new ArrayList();
				}
				// A null slot name is ignored without an error, since Hashtable rejects null keys.
				if (name != null)
				{
					// slotNames keeps declaration order, which GetNames and validation follow; the
					// hashtable itself has no order.
					if (!slots.ContainsKey(name))
					{
						slotNames.Add(name);
					}
					// Adding an existing name again makes Hashtable.Add throw, which is rethrown
					// as an OntologyException, so slots cannot be redefined.
					slots.Add(name, new SlotDescriptor(name, slotSchema, optionality));
				}
			}
			catch (System.Exception e)
			{
				// If slotSchema is null, building this message itself throws a
				// NullReferenceException, which leaves this handler uncaught.
				throw new OntologyException("Unable to Add the slot " + name + " associated to the schema " + slotSchema.GetType() + ": " + e.ToString());
			}
		}
		
		/// <summary>
		/// It add the name of a new slot, associates with his slotSchema and returns how much this slot is
		/// mandatory for satisfying a certain optionality
		/// </summary>
		/// <param name="name">a string which represents the name of the slot name</param>
		/// <param name="slotSchema">the schema slotSchema</param>
		/// <see cref="ObjectSchemaImpl#Add(string, ObjectSchema, int);">
		public override void  Add(string name, ObjectSchema slotSchema)
		{
			try
			{
				// A slot added without an explicit optionality is always mandatory.
				Add(name, slotSchema, ObjectSchema.mandatory);
			}
			catch (System.Exception e)
			{
				throw new OntologyException("Unable to Add the slot " + name + " associated to the schema " + slotSchema.GetType() + ": " + e.ToString());
			}
		}
		
		/// <summary>
		/// It adds the name of an aggregate slot, creates a schema for all the elements of the aggregate and
		/// defines a minimum and a maximum cardinality for all those elements
		/// </summary>
		/// <param name="name">a string which represents the name of the slot name</param>
		/// <param name="elementsSchema">the schema that describes all the elements of an aggregate</param>
		/// <see cref="ObjectSchemaImpl#Add(string, ObjectSchema, int, int, string);" >
		/// <param name="cardMin">the minimum cardinality</param>
		/// <param name="cardMax">the maximum cardinality</param>
		public override void  Add(string name, ObjectSchema elementsSchema, int cardMin, int cardMax)
		{
			try
			{
				// With no aggregate type given, the slot defaults to a sequence aggregate.
				Add(name, elementsSchema, cardMin, cardMax, BasicOntology.sequence);
			}
			catch (System.Exception e)
			{
				throw new OntologyException("Unable to Add the slot " + name + " associated to the schema " + elementsSchema.GetType() + ": " + e.ToString());
			}
		}
		
		/// <summary>
		/// It adds the name of an aggregate slot, creates a schema for all the elements of the aggregate,
		/// defines a minimum and a maximum cardinality for all those elements and the type of aggregate
		/// </summary>
		/// <param name="name">a string which represents the name of the slot name</param>
		/// <param name="elementsSchema">the schema that describes all the elements of an aggregate</param>
		/// <param name="cardMin">the minimum cardinality</param>
		/// <param name="cardMax">the maximum cardinality</param>
		/// <param name="aggType">a string which represents the type of aggregate</param>
		public override void Add(string name, ObjectSchema elementsSchema, int cardMin, int cardMax, string aggType)
		{
			try
			{
				// Defines optionality according to min number of elements
				int optional = (cardMin == 0) ? ObjectSchema.optional : ObjectSchema.mandatory;
				// Defines agent schema as an aggregate of proper type
				Add(name, BasicOntology.Instance.GetSchema(aggType), optional);
				// Add type constraint on agent aggregate
				AddFacet(name, new TypedAggregateFacet(elementsSchema));
				// Adds cardinality facet on agent aggregate
				AddFacet(name, new CardinalityFacet(cardMin, cardMax));
			}
			catch (System.Exception e)
			{
                throw new OntologyException("Unable to Add the slot " + name + " associated to the schema " + elementsSchema.GetType() + ": " + e.ToString());
			}
		}
		
		/// <summary>
		/// This method adds an element to the ArrayList associated to the slot to indicate how much schemes inherit attributes from other schemes 
		/// </summary>
		/// <param name="superSchema">an ObjectSchema object which represents another scheme from which this scheme inherit attributes</param>
		public override void  AddSuperSchema(ObjectSchema superSchema)
		{
			try
			{
				// Super schemas are only appended, never deduplicated, so adding the same parent
				// twice makes it be searched twice.
				if (superSchemas == null)
				{
					superSchemas = new ArrayList();
				}
				superSchemas.Add(superSchema);
			}
			catch (System.Exception e)
			{
				throw new OntologyException("Unable to Add the super schema " + superSchema.GetTypeName() + " the schema " + GetTypeName() + ": " + e.ToString());
			}
		}
		
		/// <summary>
		/// It associate an element f to the ArrayList that is the value of the hastable facets under the key slotName, where slotName is the parameter of the method Hashtable.get
		/// </summary>
		/// <param name="slotName">a string which represents the name of the slot for which to add the facets</param>
		/// <param name="f">an object which represents the facets via which specify all constraints that apply to each terms that can fill that slot</param>
		public override void  AddFacet(string slotName, Facet f)
		{
			try
			{
                // ContainsSlot also searches super schemas, so a facet can be attached here to an
                // inherited slot name.
                if (ContainsSlot(slotName))
                {
                    if (facets == null)
                    {
                        facets = new Hashtable();
                    }
                    // Facets are stored per slot name in insertion order and all of them run
                    // during validation.
                    ArrayList slotFacets = (ArrayList)facets[slotName];
                    if (slotFacets == null)
                    {
                        slotFacets = new ArrayList();
                        facets.Add(slotName, slotFacets);
                    }
                    slotFacets.Add(f);
                }
                else
                {
					// This exception is caught below and wrapped again, so callers see a nested
					// OntologyException message.
					throw new OntologyException(slotName + " is not a valid slot in schema " + GetTypeName());
                }
			}
			catch (System.Exception e)
			{
				throw new OntologyException("Unable to Add the facet " + f.ToString() + " associated to the slot " + slotName + ": " + e.ToString());
			}
		}
		
		/// <summary>
        /// It returns the schema name of this ObjectSchema object
		/// </summary>
		/// <returns>
		/// a string which represents the schema name of the schema that implements the ObjectSchema interface
		/// </returns>
		public override string GetTypeName()
		{
			return typeName;
		}
		
		/// <summary>
		/// It returns all the Strings contained in the SlotNames vector
		/// </summary>
		/// <returns>
		/// a string array contained all the SlotNames
        /// <see cref="ObjectSchema.GetNames" />
        /// </returns>
		public override string[] GetNames()
		{
			try
			{
                ArrayList names = new ArrayList();
                // Names come in depth-first order, parent slots before own slots; a name declared
                // in several schemas is listed once per declaration.
                FillAllSlotNames(names);
                string[] ret = new string[names.Count];
                int i = 0;
                foreach (string str in names)
                    ret[i++] = str;
                return ret;            
			}
			catch (System.Exception e)
			{
				throw new OntologyException("Unable to get the names of the slots: " + e.ToString());
			}
		}
		
		/// <summary>
        /// It returns the result of the method ciName.get(name) that is the schema associate with a slot
		/// </summary>
		/// <param name="name">a string which represents the name of a slot</param>
		/// <returns>
		/// an object that implements the Schema interface
        /// <see cref="AgentService.Ontology.Schema.ObjectSchema" />
        /// </returns>
		/// <throws>OntologyException</throws>
		public override ObjectSchema GetSchema(string name)
		{
            try
            {
                // GetSlot checks this schema first and then each parent in order, so the nearest
                // declaration wins.
                ObjectSchemaImpl.SlotDescriptor d = GetSlot(name);
                if (d == null)
                {
                    throw new OntologyException("No slot named: " + name);
                }
                return d.schema;
            }
            catch (System.Exception e)
            {
                throw new OntologyException("Unable to retrieve the slot " + name + " for the slot " + GetTypeName() + ": " + e.ToString());
            }
		}
		
		/// <summary>
		/// It returns true if the table ciName.containsKey(name) returns a not void string which represents the name of a slot, that is a schema locates under the name of a slot, otherwise returns false
		/// </summary>
		/// <param name="name">a string which represents the name of a slot</param>
		/// <returns>
		/// a true value or false value
		/// </returns>
		public override bool ContainsSlot(string name)
		{
			try
			{
                SlotDescriptor d = GetSlot(name);
                return d != null;
            }
			catch (System.Exception e)
			{
				throw new OntologyException(e.ToString());
			}
		}
		
		/// <summary>
		/// It returns true if the value of the slot d with a certain optionality satisfies a mandatory behaviour otherwise false
		/// </summary>
		/// <param name="name">a string which represents the name of a slot</param>
		/// <returns>
		/// a true or a false value for satisfies a certain mandatory behaviour
		/// </returns>
		public override bool IsMandatory(string name)
		{
			try
			{
				ObjectSchemaImpl.SlotDescriptor d = GetSlot(name);
				if (d == null)
				{
					throw new OntologyException("No slot named: " + name);
				}
                // Any optionality value other than mandatory counts as not mandatory.
                return d.optionality == ObjectSchema.mandatory;
            }
			catch (System.Exception e)
			{
				throw new OntologyException(e.ToString());
			}
		}
		
		/// <summary>
		/// It returns all the names of each SlotNames one by one
		/// </summary>
		/// <param name="names">a vector where set all the SlotNames</param>
		private void FillAllSlotNames(ArrayList names)
		{
			try
			{
				if (superSchemas != null)
				{
					// Each parent is cast to ObjectSchemaImpl, so a parent of another ObjectSchema
					// type fails with an InvalidCastException that is wrapped.
					foreach (ObjectSchema s in superSchemas)
					{
						
						// cast the ObjectSchema element to element of type ObjectSchemaImpl
						ObjectSchemaImpl castObjectSchema = (ObjectSchemaImpl) s;
						
						// call FillAllSlotNames for filling
						castObjectSchema.FillAllSlotNames(names);
					}
				}
				if (slotNames != null)
				{
					foreach (string scName in slotNames)
					{
						names.Add(scName);
					}
				}
			}
			catch (System.Exception e)
			{
				throw new OntologyException(e.ToString());
			}
		}
		
		/// <summary>
		/// It returns true if s ObjectSchem Object is equals to the baseSchema field
		/// </summary>
		/// <param name="s">a schema to check</param>
		/// <returns>
		/// returns a boolean which is the result of comparison 
		/// </returns>
		public override bool DescendsFrom(ObjectSchema s)
		{
			try
			{
				if (s != null)
				{
                    // Only equality with the global base schema counts here; subclasses override
                    // this to add their own base schemas.
                    return s.Equals(ObjectSchema.GetBaseSchema());

				}
				return false;
			}
			catch (System.Exception e)
			{
				throw new OntologyException(e.ToString());
			}
		}
		
		/// <summary>
		/// It returns a string as the GetType().Name.ToString() of the name of the schema that implements the
		/// ObjectSchema interface
		/// </summary>
		/// <returns>
		/// a string as the getName() of this schema that implements the ObjectSchema interface
		/// </returns>
		public override string ToString()
		{
			try
			{
                // Identity is built from the runtime class name only, so two schemas of the same
                // class with different type names give equal strings.
                return "AgentService.Ontology.Schema." + GetType().Name.ToString();
            }
			catch (System.Exception e)
			{
				throw new OntologyException(e.ToString());
			}
		}
		
		/// <summary>
		/// It checks whether a schema is a subschemas of the schema that implements the ObjectSchema interface
		/// </summary>
		/// <param name="s">an object that implements the Schema interface</param>
		/// <returns>
		/// a boolean that represents the results of this check
		/// </returns>
		private bool IsSubSchemaOf(ObjectSchema s)
		{
			try
			{
				if (superSchemas != null)
				{
					// The search is recursive with no visited set, so a cycle among super schemas
					// would recurse until the stack overflows.
					foreach (ObjectSchemaImpl ss in superSchemas)
					{
                        // check if s is a super schema
                        if (ss.IsEqualTo(s))
						{
							return true;
						}
						// check recursively all parent's super schemes
						if (ss.IsSubSchemaOf(s))
						{
							return true;
						}
					}
				}
				return false;
			}
			catch (System.Exception e)
			{
				throw new OntologyException(e.ToString());
			}
		}
		
		/// <summary>
		/// It compares a boolean value to compare the result of this comparison
		/// </summary>
		/// <param name="o">an object to compare</param>
		/// <returns>
		/// the result of the comparing between this object and the parameter, in string format
		/// </returns>
		public bool IsEqualTo(System.Object o)
		{
			try
			{
				if (o != null)
				{
                    // Equal when of the same runtime class and with the same type name.
                    return (this.ToString()).Equals(o.ToString()) && GetTypeName().Equals(((ObjectSchema)o).GetTypeName());
                }
				return false;
			}
			catch (System.Exception e)
			{
				throw new OntologyException(e.ToString());
			}
		}
		
		/// <summary>
		/// It checks if the schema S is compatible
		/// </summary>
		/// <param name="s">an object that implements the Schema interface</param>
		/// <returns>
		/// a boolean that represents the result of the check
		/// </returns>
		public override bool IsCompatibleWith(ObjectSchema s)
		{
			try
			{
                // Checks run from cheapest to broadest: same class, a declared ancestor, then a
                // base schema.
                if (this.IsEqualTo(s)) 
                { 
                        return true;
                }
                if (IsSubSchemaOf(s))
				{
					return true;
				}
				if (DescendsFrom(s))
				{
					return true;
				}
				return false;
			}
			catch (System.Exception e)
			{
                throw new OntologyException(e.ToString());
			}
		}
		
		/// <summary>
		/// It Gets all the facets relative to a slot
		/// </summary>
		/// <param name="slotName">a string which represents the slotName for which to check out the facets</param>
		/// <returns>
		/// a Facet object that represents all the facets relative to a slot
		/// </returns>
		public override Facet[] GetFacets(string slotName)
		{
			try
			{
                Facet[] ret = null;
                // Own slots take priority: if the slot is declared here, only local facets are
                // returned and parent facets are ignored.
                if (GetOwnSlot(slotName) != null)
                {
                    if (facets != null)
                    {
                        ArrayList slotFacets = (ArrayList)facets[slotName];
                        if (slotFacets != null)
                        {
                            ret = new Facet[slotFacets.Count];
                            for (int i = 0; i < slotFacets.Count; ++i) ret[i] = (Facet)slotFacets[i];
                        }
                    }
                }
                else
                {
                    if (superSchemas != null)
                    {
                        // The first parent that returns a non-null array wins; an empty or unknown
                        // slot gives null, not an empty array.
                        for (int i = 0; i < superSchemas.Count && ret == null; ++i)
                            ret = ((ObjectSchema)superSchemas[i]).GetFacets(slotName);
                    }
                }
                return ret;
            }
			catch (System.Exception e)
			{
                throw new OntologyException("Unable to get facets for the slot " + slotName + ": " + e.ToString());
			}
		}
		
		/// <summary>
		/// It Gets the value of the key name in the Hashtable slots
		/// </summary>
		/// <param name="slotName">a string that represents the name of a slot</param>
		/// <returns>
		/// an object containing all the SlotDescriptor obejcts with the relative name and associated to them a value of the schema and an integer value for the optionality 
		/// </returns>
		private SlotDescriptor GetOwnSlot(string slotName)
		{
			try
			{
				if (slots != null)
				{
					return (SlotDescriptor)slots[slotName];
				}
				return null;
			}
			catch (System.Exception e)
			{
				throw new OntologyException(e.ToString());
			}
		}
		
		/// <summary>
		/// It returns the value of the relative terms associated to the key slotName in the Hashtable getOwnSlot
		/// </summary>
		/// <param name="slotName">the name of a term</param>
		/// <returns>
		///  the value of the hashtable get(slotName) 
		/// </returns>
		private SlotDescriptor GetSlot(string slotName)
		{
			try
			{
				SlotDescriptor s = GetOwnSlot(slotName);
				if (s == null)
				{
					if (superSchemas != null)
					{
						for (int i = 0; i < superSchemas.Count; ++i)
						{
							ObjectSchemaImpl superSchema = (ObjectSchemaImpl) superSchemas[i];
							s = superSchema.GetSlot(slotName);
							if (s != null)
							{
								break;
							}
						}
					}
				}
				return s;
			}
			catch (System.Exception e)
			{
				throw new OntologyException("Unable to get slot " + slotName + ": " + e.ToString());
			}
		}
		
		/// <summary>
		/// It lets a schema validates the concept hold in the AbsObject abs object, by checking all the different AbsObjects bound to an ontology
		/// </summary>
		/// <param name="abs">an AbsObject which contains all ontologies </param>
		/// <param name="onto">an object that implements the Ontology interface</param>
		/// <throws>AgentService.Ontology.Validation.ValidationException</throws>
		public override void Validate(AbsObject abs, Ontology onto)
		{
			try
			{
				ValidateSlots(abs, onto);
			}
			catch (System.Exception e)
			{
				throw new ValidationException(e.ToString());
			}
		}
		
		/// <summary>
		/// It lets a schema validates all the slots held in the AbsObject abs
		/// </summary>
		/// <param name="abs">an AbsObject which contains all ontologies </param>
		/// <param name="onto">an object that implements the Ontology interface</param>
		protected void  ValidateSlots(AbsObject abs, Ontology onto)
		{
			try
			{
                // GetNames includes inherited slots, so every slot up the hierarchy is validated
                // against the object.
                string[] slotNames = GetNames();

                foreach (string slotName in slotNames)
                {
                    AbsObject val = abs.GetAbsObject(slotName);
                    Validate(slotName, val, onto);
                }
			}
			catch (System.Exception e)
			{
				throw new ValidationException("Unable to Validate slots for absolute object: " + abs.GetTypeName() + ": " + e.ToString());
			}
		}
		
		/// <summary>
		/// It checks all the different schemas in a SlotDescriptor object associated with all the terms that currently  fill
		/// the slots of an AbsObject object and checks facets placed on them to see whether these schema are valid
		/// </summary>
		/// <param name="slotName">a string which represents the name of a slot</param>
		/// <param name="val">an AbsObject object that contains all ontologies </param>
		/// <param name="onto">an object that implements the Ontology interface</param>
		/// <returns>
		/// a boolean value that represents the result of this validation
		/// </returns>
		private bool Validate(System.String slotName, AbsObject val, Ontology onto)
		{
			try
			{
				bool valid = false;
				SlotDescriptor d = GetOwnSlot(slotName);
				if (d != null)
				{
					if (val == null)
					{
						// A missing value is only an error for a mandatory slot; optional slots
						// skip the schema and facet checks.
						if (d.optionality == ObjectSchema.mandatory)
						{
							throw new ValidationException("Missing value for mandatory slot " + slotName + ". Schema is " + this);
						}
						return true;
					}
					// The value's schema is resolved by its own type name through the ontology,
					// not taken from the slot declaration.
					ObjectSchema sch = onto.GetSchema(val.GetTypeName());
					if (sch == null)
					{
						throw new ValidationException("No schema found for type " + val.GetTypeName());
					}
					if (!sch.IsCompatibleWith(d.schema))
					{
						throw new ValidationException("Schema " + sch + " for element " + val + " is not compatible with schema " + d.schema + " for slot " + slotName);
					}
					// The value is validated in full, recursively, before the facets run, so
					// facets see only values that already fit their schema.
					sch.Validate(val, onto);
					valid = true;
					if (facets != null)
					{
                        ArrayList slotFacets = (ArrayList)facets[slotName];
                        if (slotFacets != null)
                        {
                            foreach (Facet f in slotFacets)
                                f.Validate(val, onto);
                        }
                    }
				}
				else
				{
					// When the slot is not declared here, the first parent that declares it
					// validates it, and then this schema's facets for that name run too.
					if (superSchemas != null)
					{
						// Vector items are ObjSchema	
						foreach (ObjectSchema superSchema in superSchemas)
						{
							ObjectSchemaImpl castObjectSchema = (ObjectSchemaImpl) superSchema;
							if (castObjectSchema.Validate(slotName, val, onto))
							{
								valid = true;
								if (facets != null)
								{
									ArrayList slotFacets = (ArrayList)facets[slotName];
									if (slotFacets != null)
									{
										foreach (Facet f in slotFacets)
										{
											f.Validate(val, onto);
										}
									}
								}
								break;
							}
						}
					}
				}
				// False means no schema in the chain declares the slot; the caller ignores this
				// result.
				return valid;
			}
			catch (System.Exception e)
			{
				throw new ValidationException("Unable to Validate the slot " + slotName + ": " + e.ToString());
			}
		}
		
		/// <summary>
		/// It returns a null element, since no default abstract instance is defined for this schema
		/// </summary>
		/// <returns>
		/// null
		/// </returns>		
        public override AbsObject NewInstance()
        {
            // The plain object schema has no abstract form; callers must handle null.
            return null;
        }
	}
}
