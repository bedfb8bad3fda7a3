using System;
using AgentService.Ontology.Schema.Abstract;
using AgentService.Ontology.Validation;

namespace AgentService.Ontology.Schema
{
	/// <summary>
	/// Schema of primitive elements. 
	/// </summary>
	public class PrimitiveSchema : TermSchema 
	{
		
		/// <summary>
		/// Name of the root schema that every primitive schema descends from.
		/// </summary>
		public static readonly string base_name	= "Primitive";

		/// <summary>
		/// Single shared root instance; DescendsFrom compares against this object.
		/// </summary>
		private static PrimitiveSchema baseSchema = new PrimitiveSchema();

		/// <summary>Constructor</summary>
		private PrimitiveSchema():base(base_name)
		{
		}

		/// <summary>Constructs a new Primitive type</summary>
		/// <param name="typeName">The name of the type</param>
		public PrimitiveSchema(string typeName):base(typeName)
		{
		}



		/// <summary>Gets the Base Schema</summary>
		/// <returns>The Base Schema</returns>
		public static ObjectSchema GetBaseSchema() 
		{
			return baseSchema;
		}

		/// <summary> Tests whether the current schema
		/// descends from the passed-in one</summary>
		/// <param name="s">Another schema </param>
		/// <returns> True if the current schema descends from the provided one.</returns>
		public override bool DescendsFrom(ObjectSchema s) 
		{
			try
			{
				
				// A null schema is never an ancestor.
				if(s!=null)
				{
					// Every primitive schema descends from the root "Primitive" schema, even when
					// the base class chain does not show it.
					if(s.Equals(PrimitiveSchema.GetBaseSchema()))
						return true;
					else
						return base.DescendsFrom(s);
				}
				else
					return false;
			}
			catch (Exception e)
			{
				// Any failure from the base check comes back as an OntologyException carrying the
				// original text.
				throw new OntologyException(e.ToString());
			}
		}
		/// <summary> 
		/// Create a new AbsPrimitive corresponding to this schema </summary>
		/// <returns>  The new instance of AbsPrimitive </returns> 
		public override AbsObject NewInstance() 
		{
			return new AbsPrimitive(GetTypeName());
		}

		/// <summary> Validate the passed AbsObject against this schema.
		/// <code>Validate()</code> can be successfully applied only if
		/// the passed AbsObject if of type AbsPrimitive.
		/// </summary>
		/// <param name="abs">the AbsObject to be validated.
		/// </param>
		/// <param name="onto"> The Ontology the Abstract object belongs to
		/// </param>
		/// <exception cref="ValidationException">If object is not of type AbsPrimitive.
		/// </exception>
		public override void Validate(AbsObject abs, Ontology onto)
		{
			try
			{
				// The ValidationException thrown here is caught below and wrapped, so the final
				// message holds both texts.
				if(!(abs is AbsPrimitive))
					throw new ValidationException(abs+" is not an AbsPrimitive");
			}
			catch(Exception e)
			{
				throw new ValidationException("Unable to Validate "+abs+": "+e.ToString());
			}
		}

	}
}
