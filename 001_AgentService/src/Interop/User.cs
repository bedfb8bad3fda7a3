using System;

namespace AgentService.Interop
{
	/// <summary>
	/// A user account
	/// </summary>
	[Serializable]
	public class User
	{
		/// <summary>
		/// There are no setters, so a user's name, password and group are fixed once constructed.
		/// </summary>
		private string name;
		private string password;
		private UserGroup group;

		/// <summary>
		/// Name property
		/// </summary>
		public string Name
		{
			get { return this.name; }
		}

		/// <summary>
		/// Password property
		/// </summary>
		public string Password
		{
			get { return this.password; }
		}

		/// <summary>
		/// Group property
		/// </summary>
		public UserGroup Group
		{
			get { return this.group; }
		}

		/// <summary>
		/// Creates an Anonymous user
		/// </summary>
		public User()
		{
			// The parameterless user is anonymous, with an empty name and no password.
			this.group = UserGroup.Anonymous;
			this.name = string.Empty;
			this.password = null;
		}

		/// <summary>
		/// Creates a user using the name, password and group
		/// specified
		/// </summary>
		/// <param name="name">the name</param>
		/// <param name="password">the password</param>
		/// <param name="group">the user group</param>
		public User(string name, string password, UserGroup group)
		{
			// Values are stored as given, nulls included.
			this.name = name;
			this.password = password;
			this.group = group;
		}
	}
}
