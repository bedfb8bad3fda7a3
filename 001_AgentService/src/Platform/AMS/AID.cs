/*
 * Identifies an agent by a local name and a platform name, and can also hold a domain flag and
 * domain name, transport addresses and resolver AIDs. Identity rests on GlobalName,
 * "name@hapName": Equals and GetHashCode both use it, so AIDs with the same names match even when
 * their addresses or resolvers differ. Every constructor starts with empty address and resolver
 * lists. Unless a domain is passed in, the domain flag is false and the domain name is empty. The
 * internal SetPlatformName lets platform code fill in the platform name later and rejects null.
 */
#region Using directives

using System;
using System.Collections.Generic;

using System.Runtime.Serialization;

using AgentService;
using AgentService.Platform.DF;

#endregion

namespace AgentService.Platform.AMS
{
	[Serializable]
	[DataContract]
	public class AID
	{
		#region Fields

		public static readonly string AMS = "ams";
		public static readonly string MTS = "mts";
		public static readonly string DF = "df";

		private string name = null;
		private string hapName = null;
		private bool bdomain;
		private string domainName;

		private List<string> addresses = null;
		private AIDCollection resolvers = null;

		#endregion

		#region Data members

		[DataMember]
		public string Name
		{
			get { return name; }
			set { name = value; }
		}

		/// <summary>
		/// String concatenation treats a null part as empty, so with name "a" and a null hapName
		/// this gives "a@" rather than throwing.
		/// </summary>
		public string GlobalName
		{
			get { return (name + "@" + hapName); }
		}

		[DataMember]
		public string HapName
		{
			get { return hapName; }
			set { hapName = value; }
		}

		[DataMember]
		public bool RequireDomain
		{
			get { return bdomain; }
			set { bdomain = value; }
		}

		[DataMember]
		public string DomainName
		{
			get { return domainName; }
			set { domainName = value; }
		}

		[DataMember]
		public List<string> Addresses
		{
			get { return addresses; }
			set { addresses = value; }
		}

		[DataMember]
		public AIDCollection Resolvers
		{
			get { return resolvers; }
			set { resolvers = value; }
		}

		#endregion

		#region Constructors

		/// <summary>
		/// Address and resolver lists start empty here and in each other constructor, so they are
		/// null only if a setter assigns null.
		/// </summary>
		public AID()
		{
			addresses = new List<string>();
			resolvers = new AIDCollection();

			bdomain = false;
			domainName = String.Empty;
		}

		public AID(string agentName, string hapName)
		{
			addresses = new List<string>();
			resolvers = new AIDCollection();

			name = agentName;
			this.hapName = hapName;

			bdomain = false;
			domainName = String.Empty;
		}

		public AID(string agentName, string hapName, bool bDomain, string domainName)
		{
			addresses = new List<string>();
			resolvers = new AIDCollection();

			name = agentName;
			this.hapName = hapName;

			bdomain = bDomain;
			this.domainName = domainName;
		}

		public AID(string agentName, string hapName, bool bDomain, string domainName, string address)
		{
			addresses = new List<string>();
			resolvers = new AIDCollection();

			name = agentName;
			this.hapName = hapName;

			bdomain = bDomain;
			this.domainName = domainName;

			addresses.Add(address);
		}

		/// <summary>
		/// These resolver-based constructors leave hapName null, so GlobalName ends in "@" until
		/// SetPlatformName or HapName supplies a platform name.
		/// </summary>
		public AID(string agentName, AID resolver)
		{
			addresses = new List<string>();
			resolvers = new AIDCollection();

			name = agentName;
			resolvers.Add(resolver);

			bdomain = false;
			domainName = String.Empty;
		}

		public AID(string agentName, string address, AID resolver)
		{
			addresses = new List<string>();
			resolvers = new AIDCollection();

			name = agentName;
			resolvers.Add(resolver);
			addresses.Add(address);

			bdomain = false;
			domainName = String.Empty;
		}

		public AID(string agentName, string address, AID resolver, string hapName)
		{
			addresses = new List<string>();
			resolvers = new AIDCollection();

			name = agentName;
			resolvers.Add(resolver);
			addresses.Add(address);
			this.hapName = hapName;

			bdomain = false;
			domainName = String.Empty;
		}

		#endregion

		/// <summary>
		/// Unlike the HapName setter, this rejects null, so a platform name set here always appears
		/// after the "@" in GlobalName.
		/// </summary>
		internal void SetPlatformName(string hapName)
		{
			if (hapName == null) throw new ArgumentNullException("hapName", "platform name cannot be null");

			this.hapName = hapName;
		}

		#region Overriden methods

		/// <summary>
		/// The comparison is culture-sensitive and case-sensitive. An AID with hapName null and one
		/// with hapName "" are equal, because both yield "a@" for name "a".
		/// </summary>
		public override bool Equals(object obj)
		{
			AID aid = obj as AID;
			if (aid == null) return false;

			return (GlobalName.CompareTo(aid.GlobalName) == 0);
		}

		/// <summary>
		/// Hashes the same GlobalName string that Equals compares, so equal AIDs land in the same
		/// hash bucket.
		/// </summary>
		public override int GetHashCode()
		{
			return (GlobalName.GetHashCode());
		}

		#endregion
	}
}
