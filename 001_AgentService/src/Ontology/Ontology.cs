/*
 * Keeps a named set of schemas, indexed by lowercased element name and by .NET type, plus an
 * ordered list of base ontologies consulted when a local lookup fails. Add fills three hashtables
 * together. GetSchema and GetClassForElement search this ontology, then each base in turn.
 * FromObject turns an object into an abstract descriptor through the introspector once its exact
 * type has a schema, passing the global ontology down unchanged so nested conversions restart from
 * the outermost one.
 */
namespace AgentService.Ontology
{
    using System;
    using System.Collections;
    using AgentService.Ontology.Interfaces;
    using AgentService.Ontology.Schema;
    using AgentService.Ontology.Schema.Abstract;
    using AgentService.Ontology.Validation;
    [Serializable]
    public class Ontology
    {
        private string name;
        /// <summary>
        /// Base ontologies in search order; never null, and an empty array when none is given.
        /// </summary>
        private Ontology[] Base = new Ontology[0];
        /// <summary>
        /// Maps a lowercased type name to its schema; every added schema lands here.
        /// </summary>
        private Hashtable elements = new Hashtable();
        /// <summary>
        /// Maps a lowercased type name to a .NET type; filled only when Add receives a class.
        /// </summary>
        private Hashtable classes = new Hashtable();
        /// <summary>
        /// Keyed by the exact Type, not its base types, so FromObject finds a schema only for the
        /// registered class itself.
        /// </summary>
        private Hashtable schemas = new Hashtable();
        /// <summary>
        /// Used by FromObject; when null, objects are never externalised here and only the bases
        /// are tried.
        /// </summary>
        private Introspector introspector;

        public Ontology(string name, Ontology Base, Introspector introspector)
        {
            try
            {
                this.name = name;
                if (Base != null)
                {
                    // A single base is wrapped in a one-element array, and null leaves the list
                    // empty.
                    this.Base = new Ontology[1];
                    this.Base[0] = Base;
                }
                else
                {
                    this.Base = new Ontology[0];
                }
                this.introspector = introspector;
            }
            catch (Exception exception)
            {
                throw new OntologyException(exception.ToString());
            }
        }

        public Ontology(string name, Ontology Base) : this(name, Base, new ReflectiveIntrospector())
        {
        }

        public Ontology(string name, Ontology[] Base, Introspector introspector)
        {
            try
            {
                this.name = name;
                if (Base != null)
                {
                    // The caller's array reference is kept as given, so later changes to that
                    // array change the search.
                    this.Base = Base;
                }
                else
                {
                    this.Base = new Ontology[0];
                }
                this.introspector = introspector;
            }
            catch (Exception exception)
            {
                throw new OntologyException("Unable to create an ontology named " + name + " :" + exception.ToString());
            }
        }

        public Ontology(string name, Ontology[] Base) : this(name, Base, new ReflectiveIntrospector())
        {
        }

        public Ontology(string name, Introspector introspector)
        {
            try
            {
                this.name = name;
                Base = new Ontology[0];
                this.introspector = introspector;
            }
            catch (Exception exception)
            {
                throw new OntologyException("Unable to create an ontology named " + name + ": " + exception.ToString());
            }
        }

        public Ontology(string name) : this(name, new ReflectiveIntrospector())
        {
        }

        public Hashtable Elements
        {
            get
            {
                return elements;
            }
        }

        public Hashtable Schemas
        {
            get
            {
                return schemas;
            }
        }

        public Hashtable Classes
        {
            get
            {
                return classes;
            }
        }

        public Ontology[] BaseOntologies
        {
            get
            {
                return Base;
            }
        }

        public string GetName()
        {
            return name;
        }

        /// <summary>
        /// Registers a schema without a class, so only the name table is filled and FromObject
        /// cannot reach it by type.
        /// </summary>
        public void Add(ObjectSchema schema)
        {
            try
            {
                Add(schema, null);
            }
            catch (Exception exception)
            {
                throw new OntologyException("Unable to Add the schema " + schema.GetType() + " to the ontology " + GetName() + ": " + exception.ToString());
            }
        }

        /// <summary>
        /// A duplicate name or class makes Hashtable.Add throw, which is rethrown as
        /// OntologyException. Earlier inserts stay in place: if classes.Add fails, the name remains
        /// in elements without its class.
        /// </summary>
        public void Add(ObjectSchema schema, Type Class)
        {
            try
            {
                if (schema.GetTypeName() == null)
                {
                    throw new OntologyException("Invalid schema identifier");
                }
                // Lowercased, so "Agent-Identifier" and "agent-identifier" are the same key.
                string typeName = schema.GetTypeName().ToLower();
                elements.Add(typeName, schema);
                if (Class != null)
                {
                    classes.Add(typeName, Class);
                    schemas.Add(Class, schema);
                }
            }
            catch (Exception exception)
            {
                throw new OntologyException("Unable to Add the schema " + schema.GetType() + " associated to the class " + (Class != null ? Class.FullName : "null") + " to the ontology " + GetName() + ": " + exception.ToString());
            }
        }

        /// <summary>
        /// Returns null rather than throwing when the name is found nowhere; the search is depth
        /// first, and the first base that answers wins. Any exception, the null-name check
        /// included, is replaced by a message saying the schema doesn't exist.
        /// </summary>
        public virtual ObjectSchema GetSchema(string name)
        {
            ObjectSchema schema;
            try
            {
                if (name == null)
                {
                    throw new OntologyException("Null schema identifier");
                }
                schema = (ObjectSchema)elements[name.ToLower()];
                if (schema == null)
                {
                    int index = 0;
                    while (index < Base.Length)
                    {
                        // Calls the virtual GetSchema, so a base such as BasicOntology may build a
                        // performative schema here.
                        schema = Base[index].GetSchema(name);
                        if (schema != null)
                        {
                            return schema;
                        }
                        index++;
                    }
                }
            }
            catch
            {
                throw new OntologyException("The schema of the element " + name + " doesn't exist in ontology " + GetName() + " or in its base ontologies");
            }
            return schema;
        }

        /// <summary>
        /// Same search as GetSchema, run over the classes table instead.
        /// </summary>
        public Type GetClassForElement(string name)
        {
            Type type;
            try
            {
                if (name == null)
                {
                    throw new OntologyException("Null schema identifier");
                }
                type = (Type)classes[name.ToLower()];
                if (type == null)
                {
                    int index = 0;
                    while (index < Base.Length)
                    {
                        type = Base[index].GetClassForElement(name);
                        if (type != null)
                        {
                            return type;
                        }
                        index++;
                    }
                }
            }
            catch
            {
                throw new OntologyException("The class of the element " + name + " doesn't exist in ontology " + GetName() + " or in its base ontologies");
            }
            return type;
        }

        /// <summary>
        /// Accepts the listed primitives, any Term, and ArrayLists whose elements all pass in turn;
        /// an empty list passes and null fails. A nested failure is wrapped again at each level on
        /// the way out.
        /// </summary>
        public static void CheckIsTerm(object obj)
        {
            try
            {
                if ((((!(obj is string) && !(obj is bool)) && ((!(obj is int) && !(obj is long)) && !(obj is float))) && !(obj is double)) && !(obj is DateTime))
                {
                    if (!(obj is Term))
                    {
                        if (obj is ArrayList)
                        {
                            foreach (object element in (ArrayList)obj)
                            {
                                CheckIsTerm(element);
                            }
                            return;
                        }
                        throw new OntologyException("This object is not a Term.");
                    }
                }
            }
            catch (Exception exception)
            {
                throw new OntologyException(exception.ToString());
            }
        }

        public virtual AbsObject FromObject(object obj, Ontology globalOnto)
        {
            try
            {
                // An AbsObject is already in abstract form and is returned unchanged.
                if (obj is AbsObject)
                {
                    return (AbsObject)obj;
                }
                // Looks up the exact runtime type; a registered schema together with an
                // introspector converts the object at once.
                Type key = obj.GetType();
                ObjectSchema schema = (ObjectSchema)schemas[key];
                if ((schema != null) && (introspector != null))
                {
                    return introspector.Externalise(obj, schema, key, globalOnto);
                }
                int index = 0;
                // Otherwise the bases are asked in order with the same globalOnto. A base that
                // throws, as BasicOntology does for unknown types, ends the search with an
                // exception instead of moving to the next base.
                while (index < Base.Length)
                {
                    AbsObject abs = Base[index].FromObject(obj, globalOnto);
                    if (abs != null)
                    {
                        return abs;
                    }
                    index++;
                }
            }
            catch (Exception exception)
            {
                throw new OntologyException("Unable to convert the object " + obj.GetType() + " into AbsObject in the ontology " + GetName() + ": " + exception.ToString());
            }
            // null means no ontology in the chain converted the object.
            return null;
        }

        /// <summary>
        /// Starts the search with this ontology as the global one. null gives null, and any failure
        /// is reported only as a missing schema for the class name, dropping the inner message.
        /// </summary>
        public AbsObject FromObject(object obj)
        {
            if (obj == null)
            {
                return null;
            }
            try
            {
                return FromObject(obj, this);
            }
            catch
            {
                throw new OntologyException("No schema found for class " + obj.GetType().Name);
            }
        }
    }
}
