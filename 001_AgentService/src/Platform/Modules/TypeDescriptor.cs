using System;
using System.Runtime.Serialization;

namespace AgentService.Platform.Modules
{
	/// <summary>
	/// Names a type by its full name, assembly and public key token, so it can be described
	/// without loading it.
	/// </summary>
	[ Serializable, DataContract ]
	public class TypeDescriptor
	{
		string fullTypeName;			/// full name of the type
		string assemblyName;			/// simple name of its assembly
		ulong publicKeyToken;			/// the assembly's key token, 0 when unsigned

		[DataMember]
		public string FullTypeName
		{
			get { return fullTypeName; }
			set { fullTypeName = value; }
		}

		[DataMember]
		public string AssemblyName
		{
			get { return assemblyName; }
			set { assemblyName = value; }
		}

		[DataMember]
		public ulong PublicKeyToken
		{
			get { return publicKeyToken; }
			set { publicKeyToken = value; }
		}

		/// <summary>
		/// Default to allow serialization
		/// </summary>
		public TypeDescriptor ()
		{
		}

		public TypeDescriptor ( string fullTypeName, string assemblyName, ulong publicKeyToken )
		{
			this.fullTypeName = fullTypeName;
			this.assemblyName = assemblyName;
			this.publicKeyToken = publicKeyToken;
		}

		/// <summary>
		/// Reads the token's eight bytes in their written order, first byte highest.
		/// </summary>
		public TypeDescriptor ( Type type )
		{
			if ( type == null )
				throw new ArgumentNullException ( "type", "type cannot be null" );
			System.Reflection.AssemblyName name = type.Assembly.GetName();
			this.fullTypeName = type.FullName;
			this.assemblyName = name.Name;
			foreach ( byte b in name.GetPublicKeyToken() ?? new byte[0] )
				this.publicKeyToken = ( this.publicKeyToken << 8 ) | b;
		}

		/// <summary>
		/// Equal when both name the same type of the same assembly.
		/// </summary>
		public override bool Equals ( object obj )
		{
			TypeDescriptor other = obj as TypeDescriptor;
			return other != null && fullTypeName == other.fullTypeName && assemblyName == other.assemblyName && publicKeyToken == other.publicKeyToken;
		}

		public override int GetHashCode ()
		{
			return ( fullTypeName ?? "" ).GetHashCode() ^ publicKeyToken.GetHashCode();
		}
	}
}
