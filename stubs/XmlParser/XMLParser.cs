// Stand-in for the XmlParser library (the game's XML reader): parses text into XMLNode trees, built on System.Xml.
using System.Xml;

namespace XmlParser
{
	public class XMLParser
	{
		public XMLNode Parse(string content)
		{
			var doc = new XmlDocument();
			doc.LoadXml(content.TrimStart('\uFEFF'));
			return new XMLNode(doc);
		}
	}
}
