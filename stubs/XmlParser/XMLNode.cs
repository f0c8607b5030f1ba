// Stand-in for the XmlParser library: an XML node read with paths such as "Langs>0>lang" or "id>0>_text".
using System.Xml;

namespace XmlParser
{
	public class XMLNode
	{
		readonly XmlNode node;

		internal XMLNode(XmlNode node) => this.node = node;

		// A path alternates child element names and indexes; "_text" is the inner text. Anything missing gives null.
		object resolve(string path)
		{
			object cur = this;
			foreach (string part in path.Split('>'))
			{
				if (cur is XMLNode n)
					cur = part == "_text" ? n.node.InnerText : n.children(part);
				else if (cur is XMLNodeList list && int.TryParse(part, out int i) && i >= 0 && i < list.Count)
					cur = list[i];
				else
					return null;
				if (cur == null)
					return null;
			}
			return cur;
		}

		XMLNodeList children(string name)
		{
			var list = new XMLNodeList();
			foreach (XmlNode child in node.ChildNodes)
				if (child is XmlElement && child.Name == name)
					list.add(new XMLNode(child));
			return list.Count > 0 ? list : null;
		}

		public XMLNodeList GetNodeList(string path) => resolve(path) as XMLNodeList;

		public XMLNode GetNode(string path) => resolve(path) as XMLNode;

		public string GetValue(string path) => resolve(path) as string;
	}
}
