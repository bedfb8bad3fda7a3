namespace AgentService.Interop
{
	/// <summary>
	/// Describe the user group.
	/// </summary>
	public enum UserGroup 
	{ 
		/// <summary>
		/// Anonymous is the first member, so an unset UserGroup is Anonymous.
		/// </summary>
		Anonymous,			/// anonymous user 
		User,				/// generic user
		Administrator		/// administrator
	};
}
