// Stand-in for the XmlParser library: the list of same-named child nodes that a path selects.
using System.Collections;
using System.Collections.Generic;

namespace XmlParser
{
	public class XMLNodeList : IEnumerable
	{
		readonly List<XMLNode> items = new List<XMLNode>();

		internal void add(XMLNode node) => items.Add(node);

		public int Count => items.Count;

		public object this[int index] => items[index];

		public IEnumerator GetEnumerator() => items.GetEnumerator();
	}
}
