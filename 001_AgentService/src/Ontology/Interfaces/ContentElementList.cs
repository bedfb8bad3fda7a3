using System;
using System.Collections;

namespace AgentService.Ontology.Interfaces
{
	/// <summary>An ordered list of content elements, sent together as one content.</summary>
	[Serializable]
	public class ContentElementList : ContentElement
	{
		private ArrayList elements = new ArrayList();

		public void Add(ContentElement element)
		{
			elements.Add(element);
		}

		public int Size()
		{
			return elements.Count;
		}

		public ContentElement GetElement(int i)
		{
			return (ContentElement)elements[i];
		}
	}
}
