/*
 * Indexes an ontology's schemas by kind and records the ontology's name, full path, version,
 * domain and source languages. Each schema gets one EntityDescriptor per list it belongs to. The
 * main constructor classifies the given ontology first, then each of its direct base ontologies,
 * into the same lists. The longer constructors chain down to it, and each sets one more field
 * after classification has run. Properties return the internal lists themselves, so changes a
 * caller makes show up in the descriptor.
 */
using System;
using System.Collections;
using AgentService.Ontology.Schema;
using AgentService.Ontology.Schema.Abstract;


namespace AgentService.Ontology
{
	/// <summary>
	/// Summary description for OntologyDescriptor.
	/// </summary>
	public class OntologyDescriptor
	{
		/// <summary>
		/// Stays null with the parameterless constructor, which also leaves every list empty and
		/// the name null.
		/// </summary>
		private Ontology onto;
		
		private ArrayList concepts   = new ArrayList();
		private ArrayList agentActions = new ArrayList();
		private ArrayList aggregates = new ArrayList();
		private ArrayList ires = new ArrayList();
		private ArrayList predicates = new ArrayList();
		private ArrayList primitives = new ArrayList();
		private ArrayList terms = new ArrayList();
		private ArrayList variables = new ArrayList();
		/// <summary>
		/// Collects content elements, agent actions and IREs together, so a schema listed here also
		/// appears in the list for its own kind.
		/// </summary>
		private ArrayList contents = new ArrayList();
		private string ontologyPath = null;
		private string ontologyName = null;
		/// <summary>
		/// Holds only the direct base ontologies; nothing walks further up to their own bases.
		/// </summary>
		private ArrayList bases = new ArrayList();
		private string version = null;
		private ArrayList domain = new ArrayList();
		private ArrayList sourceLanguages = new ArrayList();

		public OntologyDescriptor()
		{
			onto = null;
		}

		public OntologyDescriptor(Ontology onto) 
		{
			this.onto = onto;
			ClassifyEntities(this.onto);
			this.ontologyName = onto.GetName();

			// Entities of each base are appended after the main ontology's, and nothing removes
			// duplicates, so a schema found in both is added twice.
			Ontology[] baseOntologies = onto.BaseOntologies;
			for(int i=0; i<baseOntologies.Length; i++)
			{
				Ontology baseOnto = baseOntologies[i];
				bases.Add(baseOnto);
				this.ClassifyEntities(baseOnto);
			}
		}

		public OntologyDescriptor(Ontology onto, string path) : this(onto)
		{
			// GetFullPath resolves a relative path against the process's current directory at this
			// moment, so a later change of directory does not alter the stored path.
			ontologyPath = System.IO.Path.GetFullPath(path);
		}

		public OntologyDescriptor(Ontology onto, string path, string version) : this(onto,path) 
		{
			this.version = version;
		}

		public OntologyDescriptor(Ontology onto, string path, string version, ArrayList domain) : this(onto,path,version) 
		{
			// Stores the caller's list itself in place of the empty default, so passing null makes
			// Domain return null; SourceLanguages below works the same way.
			this.domain = domain;
		}

		public OntologyDescriptor(Ontology onto, string path, string version, ArrayList domain, ArrayList languages) : this(onto,path,version,domain) 
		{
			this.sourceLanguages = languages;
		}


		public Ontology Ontology
		{
			get
			{
				return onto;
			}
		}


		private void ClassifyEntities(Ontology onto)
		{

			// Each schema is tested against every kind on its own, so one that passes several
			// tests gets a separate EntityDescriptor in each matching list; an AgentActionSchema,
			// for example, lands in both agentActions and contents.
			foreach(ObjectSchema os in onto.Elements.Values)
			{
				// Lowercased type names serve as keys into onto.Classes; a schema added without a
				// class gets a null Class.
				string currentType = os.GetTypeName().ToLower();
				if(os is ConceptSchema)
				{
					this.concepts.Add(new EntityDescriptor(currentType,(Type)onto.Classes[currentType],os));
				}
				if(os is AgentActionSchema)
				{
					this.agentActions.Add(new EntityDescriptor(currentType,(Type)onto.Classes[currentType],os));
				}				
				if(os is AggregateSchema)
				{
					this.aggregates.Add(new EntityDescriptor(currentType,(Type)onto.Classes[currentType],os));
				}
				if(os is IRESchema)
				{
					this.ires.Add(new EntityDescriptor(currentType,(Type)onto.Classes[currentType],os));
				}
				if(os is PredicateSchema)
				{
					this.predicates.Add(new EntityDescriptor(currentType,(Type)onto.Classes[currentType],os));
				}
				if(os is PrimitiveSchema)
				{
					this.primitives.Add(new EntityDescriptor(currentType,(Type)onto.Classes[currentType],os));
				}
				if(os is TermSchema)
				{
					this.terms.Add(new EntityDescriptor(currentType,(Type)onto.Classes[currentType],os));
				}
				if(os is VariableSchema)
				{
					this.variables.Add(new EntityDescriptor(currentType,(Type)onto.Classes[currentType],os));
				}
				if(((os is ContentElementSchema)) || ((os is AgentActionSchema)) || ((os is IRESchema)) )
				{
					this.contents.Add(new EntityDescriptor(currentType,(Type)onto.Classes[currentType],os));
				}

			}
	
		}

		public ArrayList Concepts
		{
			get
			{
				return this.concepts;
			}
		}

		public ArrayList AgentActions
		{
			get
			{
				return this.agentActions;
			}
		}

		public ArrayList Aggregates
		{
			get
			{
				return this.aggregates;
			}
		}

		public ArrayList IREs
		{
			get
			{
				return this.ires;
			}
		}

		public ArrayList Predicates
		{
			get
			{
				return this.predicates;
			}
		}

		public ArrayList Primitives
		{
			get
			{
				return this.primitives;
			}
		}
		public ArrayList Terms
		{
			get
			{
				return this.terms;
			}
		}
		public ArrayList Variables
		{
			get
			{
				return this.variables;
			}
		}

		public ArrayList Contents
		{
			get
			{
				return this.contents;
			}
		}
		
		/// <summary>
		/// Write-only; the value is turned into a full path the same way as in the constructor, and
		/// no getter exposes it.
		/// </summary>
		public string OntologyPath
		{
			set
			{
				this.ontologyPath = System.IO.Path.GetFullPath(value);
			}
		}
		
		public string OntologyName
		{
			get
			{
				return this.ontologyName;
			}
		}

		public ArrayList BaseOntologies
		{
			get
			{
				return this.bases;
			}
		}

		public string Version
		{
			get
			{
				return this.version;
			}
		}

		public ArrayList Domain
		{
			get
			{
				return this.domain;
			}
		} 

		public ArrayList SourceLanguages
		{
			get
			{
				return this.sourceLanguages;
			}
		}


	}
}
