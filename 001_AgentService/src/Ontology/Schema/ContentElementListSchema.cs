/*
 * Schema for a list of content elements. The list has no slots of its own to check; instead each
 * element's schema is looked up in the given ontology by the element's type name and used to
 * validate that element. DescendsFrom recognises its own base schema and otherwise defers to the
 * content element schema.
 */
using System;
using Abs = AgentService.Ontology.Schema.Abstract;
using Validation = AgentService.Ontology.Validation;

namespace AgentService.Ontology.Schema
{
	public class ContentElementListSchema : ContentElementSchema
	{
		public static readonly string base_name = "ContentElementList";

		private static ContentElementListSchema baseSchema = new ContentElementListSchema();

		public ContentElementListSchema() : base(base_name) { }

		public static ObjectSchema GetBaseSchema()
		{
			return baseSchema;
		}

		#region ObjectSchema implementation
		public override bool DescendsFrom(ObjectSchema s) 
		{
			try 
			{
				if (s != null) 
				{
					if (s.Equals(GetBaseSchema()))
					{
						return true;
					}
					return base.DescendsFrom(s);
				}
				return false;
			}
			catch(Exception e) 
			{
				throw new OntologyException(e.ToString());
			}
		}

		public override Abs.AbsObject NewInstance() 
		{
			return new Abs.AbsContentElementList();
		}

		public override void Validate(Abs.AbsObject abs, Ontology onto) 
		{
			try 
			{
				if (!(abs is Abs.AbsContentElementList)) 
				{
					throw new Validation.ValidationException(abs + " is not an AbsContentElementList");
				}
				Abs.AbsContentElementList list = (Abs.AbsContentElementList)abs;
				// Elements are checked in order and the first failure ends the loop, while an
				// empty list passes. Any exception from a lookup or from an element's validation
				// is rewrapped below as ValidationException.
				for (int i = 0; i < list.Size(); i++)
				{
					Abs.AbsContentElement element = list.GetElement(i);
					ObjectSchema schema = onto.GetSchema(element.GetTypeName());
					schema.Validate(element, onto);
				}
			}
			catch (Exception e) 
			{
				throw new Validation.ValidationException("Unable to Validate " + abs + ": " + e.ToString());
			}
		}
		#endregion
	}
}
