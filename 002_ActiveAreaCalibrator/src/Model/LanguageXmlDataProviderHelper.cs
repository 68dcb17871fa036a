/*
 * Looks up the application's "Language" XmlDataProvider resource and returns the inner text of the
 * first node that matches the given XPath.
 */
using System;
using System.Windows.Data;
using System.Xml;

namespace ActiveAreaCalibrator.Model
{
	internal class LanguageXmlDataProviderHelper
	{
		public static String XmlNodeString(String XPath)
		{
			XmlDataProvider dataProvider = App.Current.FindResource("Language") as XmlDataProvider;
			XmlNode node = dataProvider.Document.SelectNodes(XPath).Item(0);
			return node.InnerText;
		}
	}
}
