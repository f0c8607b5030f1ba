/*
 * Converts objects to and from bytes with BinaryFormatter, and to and from UTF-8 XML strings with
 * XmlSerializer for a given type; the XML pair goes through the UTF-8 helpers at the end.
 */
using UnityEngine;
using System.Xml;
using System.Xml.Serialization;
using System.IO;
using System.Text;
using System.Runtime.Serialization.Formatters.Binary;

public class SeralizeUtil
{
	public static byte[] SerializeObject(object pObject)
	{
		BinaryFormatter bf = new BinaryFormatter();
		MemoryStream ms = new MemoryStream();
		bf.Serialize(ms, pObject);
		return ms.ToArray();
	}

	public static object DeserializeObject(byte[] bytes)
	{
		Stream s = new MemoryStream(bytes);
		BinaryFormatter bf = new BinaryFormatter();
		object o = (object)bf.Deserialize(s);
		s.Close();
		return o;
	}

	public static string SerializeObject(object pObject, System.Type ty)
	{
		string XmlizedString = null;

		MemoryStream memoryStream = new MemoryStream();
		XmlSerializer xs = new XmlSerializer(ty);
		// The writer encodes as UTF-8 into the memory stream, so the bytes decode back with
		// UTF8ByteArrayToString.
		XmlTextWriter xmlTextWriter = new XmlTextWriter(memoryStream, Encoding.UTF8);

		xs.Serialize(xmlTextWriter, pObject);
		memoryStream = (MemoryStream)xmlTextWriter.BaseStream;
		// ToArray copies all written bytes regardless of the stream position.
		byte[] bytes = memoryStream.ToArray(); ;
		XmlizedString = UTF8ByteArrayToString(bytes);

		return XmlizedString;
	}

	public static object DeserializeObject(string pXmlizedString, System.Type ty)
	{
		XmlSerializer xs = new XmlSerializer(ty);

		MemoryStream memoryStream = new MemoryStream(StringToUTF8ByteArray(pXmlizedString));
		XmlTextWriter xmlTextWriter = new XmlTextWriter(memoryStream, Encoding.UTF8);

		XmlReaderSettings settings = new XmlReaderSettings();
		// Reads with DTDs prohibited and no resolver, so external entities are not loaded; ty must
		// match the type used to serialize.
		settings.DtdProcessing = DtdProcessing.Prohibit;
		settings.XmlResolver = null;
		return xs.Deserialize(XmlReader.Create(memoryStream, settings));
	}

	public static string UTF8ByteArrayToString(byte[] characters)
	{
		UTF8Encoding encoding = new UTF8Encoding();
		string constructedString = encoding.GetString(characters);
		return (constructedString);
	}

	public static byte[] StringToUTF8ByteArray(string pXmlString)
	{
		UTF8Encoding encoding = new UTF8Encoding();
		byte[] byteArray = encoding.GetBytes(pXmlString);
		return byteArray;
	}
}
