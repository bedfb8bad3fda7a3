using System;

namespace AgentService.Ontology.SL0
{
	/// <summary>
	/// The predicate that two terms are equal.
	/// </summary>
	[Serializable]
	public class Equals : Interfaces.Predicate, Interfaces.ContentElement
	{
		private object left;
		private object right;

		public Equals(object left, object right)
		{
			this.left = left;
			this.right = right;
		}

		public object Left
		{
			get { return left; }
		}

		public object Right
		{
			get { return right; }
		}
	}
}
