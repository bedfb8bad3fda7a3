/*
 * Describes a service offered by an agent: its name, type and subtype, its owner, and lists of
 * protocols, ontologies, languages and properties. Setting the name, type or subtype rebuilds a
 * "name#type#subType" key, and ToString returns that key. Match compares two descriptions under a
 * ServiceComparison flag set. Equals and GetHashCode use only the name, ignoring case. Owner can
 * be set through SetOwner, which is internal, or through the public Owner setter.
 */
#region Using directives

using System;
using System.Collections.Generic;

using System.Runtime.Serialization;

using AgentService;
using AgentService.Platform.AMS;
using AgentService.Ontology;

#endregion

namespace AgentService.Platform.DF
{
	[Serializable]
	[DataContract]
	public class ServiceDescription
	{
		#region Data members

		/// <summary>
		/// Each of these three setters rebuilds cachedName, so ToString stays in step even when
		/// values are assigned one property at a time.
		/// </summary>
		[DataMember]
		public string Name
		{
			get { return name; }
			set { name = value; makeCachedName(); }
		}

		[DataMember]
		public string Type
		{
			get { return type; }
			set { type = value; makeCachedName(); }
		}

		[DataMember]
		public int SubType
		{
			get { return subType; }
			set { subType = value; makeCachedName(); }
		}

		[DataMember]
		public AID Owner
		{
			get { return owner; }
			set { owner = value; }
		}

		[DataMember]
		public List<string> Protocols
		{
			get { return protocols; }
			set { protocols = value; }
		}

		[DataMember]
		public OntologyTypeDescriptorCollection Ontologies
		{
			get { return ontologies; }
			set { ontologies = value; }
		}

		[DataMember]
		public List<string> Languages
		{
			get { return languages; }
			set { languages = value; }
		}

		[DataMember]
		public List<string> Properties
		{
			get { return properties; }
			set { properties = value; }
		}

		[DataMember]
		public bool AllowPublishing
		{
			get { return bPublish; }
			set { bPublish = value; }
		}

		#endregion

		#region Constructor

		/// <summary>
		/// Leaves every field at its default, so the lists and cachedName stay null and ToString
		/// returns null until Name, Type or SubType is set.
		/// </summary>
		public ServiceDescription()
		{
		}

		public ServiceDescription(string name, string type, int subtype, bool bPublish)
		{
			if (name == null) throw new ArgumentNullException("name", "service name cannot be null");
			if (type == null) throw new ArgumentNullException("type", "service type cannot be null");

			this.name = name;
			this.type = type;
			this.subType = subtype;
			this.protocols = new List<string>();
			this.ontologies = new OntologyTypeDescriptorCollection();
			this.languages = new List<string>();
			this.properties = new List<string>();
			this.bPublish = bPublish;
			makeCachedName();
		}

		/// <summary>
		/// Uses AllSubTypes (0) as the subtype and turns publishing on. For example, ("Search",
		/// "lookup") gives cachedName "Search#lookup#0".
		/// </summary>
		public ServiceDescription(string name, string type)
		{
			if (name == null) throw new ArgumentNullException("name", "service name cannot be null");
			if (type == null) throw new ArgumentNullException("type", "service type cannot be null");

			this.name = name;
			this.type = type;
			this.subType = AllSubTypes;
			this.protocols = new List<string>();
			this.ontologies = new OntologyTypeDescriptorCollection();
			this.languages = new List<string>();
			this.properties = new List<string>();
			this.bPublish = true;
			makeCachedName();
		}
		
		#endregion

		public static readonly int AllSubTypes = 0;

		#region Private stuff

		protected string cachedName;

		private string name;
		private string type;
		private int subType;

		private AID owner;

		private List<string> protocols;
		private OntologyTypeDescriptorCollection ontologies;
		private List<string> languages;
		private List<string> properties;

		private bool bPublish;

		#endregion

		#region Implementation

		/// <summary>
		/// Format turns a null name or type into an empty segment. For example, name "Search", type
		/// null and subtype 2 give "Search##2".
		/// </summary>
		protected void makeCachedName()
		{
			cachedName = string.Format("{0}#{1}#{2}", name, type, subType);
		}

		#endregion

		
		/// <summary>
		/// Both descriptions need a non-null name, because ToLower is called on each before any
		/// flag is checked. Names and types are compared case-insensitively by lowering them first.
		/// </summary>
		public bool Match(ServiceDescription sd, ServiceComparison flags)
		{
			string serviceName1 = this.name.ToLower();
			string serviceName2 = sd.name.ToLower();

			bool nameEquals = serviceName1.CompareTo(serviceName2) == 0;
			bool typeEquals;
			bool subTypeEquals;

			// Only three exact flag sets are recognised: name plus type plus subtype, name plus
			// type, and name alone. Any other combination, such as ByType by itself, falls to the
			// final else and returns false.
			if (flags == (ServiceComparison.ByName | ServiceComparison.ByType | ServiceComparison.BySubType))
			{
				if ((this.type != null) && (sd.type != null))
				{
					typeEquals = this.type.ToLower().CompareTo(sd.type.ToLower()) == 0;
					subTypeEquals = (this.subType == sd.subType);
					return (nameEquals && typeEquals && subTypeEquals);
				}
				else if (this.type == null && sd.type == null)
				{
					return nameEquals;
				}
				else
					return false;
			}
			else if (flags == (ServiceComparison.ByName | ServiceComparison.ByType))
			{
				if ((this.type != null) && (sd.type != null))
				{
					typeEquals = this.type.ToLower().CompareTo(sd.type.ToLower()) == 0;
					return nameEquals && typeEquals;
				}
				else if (this.type == null && sd.type == null)
				{
					return nameEquals;
				}
				else
					return false;
			}
			else if (flags == ServiceComparison.ByName)
			{
				return nameEquals;
			}
			else
				return false;
		}

		#region Overriden methods

		/// <summary>
		/// Type, subtype, owner and lists are ignored here, so "Search"/"lookup" equals
		/// "SEARCH"/"index", even though Match with ByType would reject them.
		/// </summary>
		public override bool Equals(object other)
		{
			ServiceDescription serviceDesc = other as ServiceDescription;
			if (serviceDesc == null) return false;

			return StringComparer.CurrentCultureIgnoreCase.Equals(this.name, serviceDesc.name);
		}

		public override string ToString()
		{
			return (cachedName);
		}

		public override int GetHashCode()
		{
			// Hashes what Equals compares: the name, ignoring case.
			return (this.name == null ? 0 : StringComparer.CurrentCultureIgnoreCase.GetHashCode(this.name));
		}

		#endregion

		/// <summary>
		/// Unlike AID.SetPlatformName, this accepts null and simply replaces the owner.
		/// </summary>
		internal void SetOwner(AID aid)
		{
			owner = aid;
		}
	}
}
