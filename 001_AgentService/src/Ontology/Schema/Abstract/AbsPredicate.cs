using System;

namespace AgentService.Ontology.Schema.Abstract
{
	/// <summary>An abstract descriptor that can hold a predicate.</summary>
	public class AbsPredicate : AbsPrimitiveSlotsHolder, AbsContentElement, AgentService.Ontology.Interfaces.Predicate
	{
		/// <summary>
		/// Filled on the first call to GetClass and reused after that.
		/// </summary>
		private static Type absPredicateClass = null;

		/// <summary>Constructor</summary>
		/// <param name="typeName">The name of the type of the predicate</param>
		public AbsPredicate(string typeName):base(typeName)
		{
		}

		/// <summary>Sets an attribute of the predicate held by this abstract descriptor</summary>
		/// <param name="name">The name of the attribute to be set</param>
		/// <param name="val">The new value of the attribute</param>
		public void SetAttribute(string name, AbsObject val)
		{
			try
			{
				((AbsObjectImpl)this).SetAttribute(name, val);
			}
			catch(Exception e)
			{
				// Any failure while setting the attribute surfaces as a ValidationException.
				throw new AgentService.Ontology.Validation.ValidationException(e.ToString());
			}
		}

		/// <summary>Gets the value of an attribute of the predicate as an abstract term</summary>
		/// <param name="name">The name of the attribute</param>
		/// <returns>The value of the attribute</returns>
		public AbsTerm GetAbsTerm(string name)
		{
			try
			{
				// If the attribute holds an object that is not an AbsTerm, the failed cast is
				// reported as a ValidationException.
				return (AbsTerm)GetAbsObject(name);
			}
			catch(Exception e)
			{
				throw new AgentService.Ontology.Validation.ValidationException(e.ToString());
			}
		}

		/// <summary>Gets the type of AbsPredicate</summary>
		/// <returns>The AbsPredicate type</returns>
		public static Type GetClass()
		{
			try
			{
				if(absPredicateClass == null)
				{
					try
					{
						absPredicateClass = typeof(AbsPredicate);
					}
					catch(OntologyException e)
					{
						throw e;
					}
				}
				return absPredicateClass;
			}
			catch(Exception e)
			{
				throw new AgentService.Ontology.Validation.ValidationException(e.ToString());
			}
		}
	}
}
