/*
 * Turns the promotion XML string into plain objects. Each public reader parses the whole string
 * again through GetRootElements and keeps only elements directly under the root, so deeper
 * elements with the same name are never picked. List readers return one item per matching element,
 * while ReadTrailer and ReadCrosspromotionTitle let the last match win. A missing child comes back
 * as null from GetChildText, and malformed XML makes LoadXml throw an XmlException out of every
 * reader.
 */
using System.Collections.Generic;
using System.Xml;

// Reads the promotion server's XML. Layout (root name free):
// <gameplay>
//   <uuid/> <crosspromotion-image/> <crosspromotion-url/> <crosspromotion-title/> <review/> <mail/>
//   <facebooklike/> <facebooklikeapp/> <statistics-url/> <packagename/>
//   <trailer><imageurl/><bigimage/><splashimage/><splashtext/></trailer>
//   <dictionary><entry lang="English" key="moreapps">More apps</entry></dictionary>
//   <bigpromotion><name/><image/><headline/><url/><gid/></bigpromotion>
//   <promotion><name/><image/><url/><gid/></promotion> (one per game)
// </gameplay>
public class XmlReaderHelper
{
	/// <summary>
	/// Gives every element child of the root, in document order, as a name and InnerText pair. For
	/// a container such as &lt;trailer&gt;, InnerText joins the text of all its descendants.
	/// </summary>
	public static List<CustomXmlElement> ReadElements(string xml)
	{
		List<CustomXmlElement> elements = new List<CustomXmlElement>();
		foreach (XmlElement element in GetRootElements(xml))
		{
			elements.Add(new CustomXmlElement(element.Name, element.InnerText));
		}
		return elements;
	}

	public static Trailer ReadTrailer(string xml)
	{
		Trailer trailer = new Trailer();
		// With no <trailer> the fields stay null; with two, the second overwrites the first.
		foreach (XmlElement element in GetRootElements(xml, "trailer"))
		{
			trailer.imageurl = GetChildText(element, "imageurl");
			trailer.bigimage = GetChildText(element, "bigimage");
			trailer.splashimage = GetChildText(element, "splashimage");
			trailer.splashtext = GetChildText(element, "splashtext");
		}
		return trailer;
	}

	public static string ReadCrosspromotionTitle(string xml)
	{
		// Gives an empty string, not null, when the XML has no title.
		string title = string.Empty;
		foreach (XmlElement element in GetRootElements(xml, "crosspromotion-title"))
		{
			title = element.InnerText;
		}
		return title;
	}

	public static List<LanguageEntryElement> ReadLanguageEntries(string xml)
	{
		List<LanguageEntryElement> entries = new List<LanguageEntryElement>();
		foreach (XmlElement dictionary in GetRootElements(xml, "dictionary"))
		{
			// Only element children named entry count; text, comments and other elements are
			// skipped, and a missing lang or key attribute comes back from GetAttribute as an
			// empty string.
			foreach (XmlNode node in dictionary.ChildNodes)
			{
				XmlElement entry = node as XmlElement;
				if (entry != null && entry.Name == "entry")
				{
					entries.Add(new LanguageEntryElement(entry.GetAttribute("lang"), entry.GetAttribute("key"), entry.InnerText));
				}
			}
		}
		return entries;
	}

	public static List<PromotionElement> ReadPromotionEntries(string xml)
	{
		List<PromotionElement> promotions = new List<PromotionElement>();
		foreach (XmlElement element in GetRootElements(xml, "promotion"))
		{
			// Each child lookup takes the first child with that name, and a missing child leaves
			// that property null.
			promotions.Add(new PromotionElement(GetChildText(element, "name"), GetChildText(element, "image"), GetChildText(element, "url"), GetChildText(element, "gid")));
		}
		return promotions;
	}

	public static List<BigPromotionElement> ReadBigPromotionEntries(string xml)
	{
		List<BigPromotionElement> promotions = new List<BigPromotionElement>();
		foreach (XmlElement element in GetRootElements(xml, "bigpromotion"))
		{
			promotions.Add(new BigPromotionElement(GetChildText(element, "name"), GetChildText(element, "image"), GetChildText(element, "headline"), GetChildText(element, "url"), GetChildText(element, "gid")));
		}
		return promotions;
	}

	private static List<XmlElement> GetRootElements(string xml)
	{
		return GetRootElements(xml, null);
	}

	// The elements directly under the root, all or only those named elementName.
	private static List<XmlElement> GetRootElements(string xml, string elementName)
	{
		XmlDocument document = new XmlDocument();
		document.LoadXml(xml);

		List<XmlElement> elements = new List<XmlElement>();
		// DocumentElement is the root, whatever its name. ChildNodes also holds text and comment
		// nodes, which the as-cast turns into null and the check drops.
		foreach (XmlNode node in document.DocumentElement.ChildNodes)
		{
			XmlElement element = node as XmlElement;
			if (element != null && (elementName == null || element.Name == elementName))
			{
				elements.Add(element);
			}
		}
		return elements;
	}

	private static string GetChildText(XmlElement parent, string childName)
	{
		// The indexer returns the first direct child element with that name, or null.
		XmlElement child = parent[childName];
		return child != null ? child.InnerText : null;
	}
}
