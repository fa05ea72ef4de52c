/*
 * Builds a CodeHighlighterConfiguration from the XML section node, starting from the class
 * defaults and overriding a setting only when its element and attribute are present. The parent
 * and input arguments are unused, so nothing is inherited from an enclosing level. The control
 * reads this object on every render.
 */
namespace QuaneniaSoftware.CodeHighlighter
{
	using System;
	using System.Configuration;
	using System.Web;
	using System.Web.Caching;
	using System.Xml;
	using System.Drawing;

	#region CodeHighlighterConfigurationSectionHandler

	/// <summary>
	/// Handles configuration for CodeHighlighter.
	/// </summary>
	public class CodeHighlighterConfigurationSectionHandler :IConfigurationSectionHandler
	{
		/// <summary>
		/// Called to create a <see cref="CodeHighlighterConfiguration"/> object based on the specified parameters.
		/// </summary>
		/// <param name="parent">The configuration settings in a corresponding parent configuration section.</param>
		/// <param name="input">Input for custom section handlers.</param>
		/// <param name="node">Section XML node.</param>
		public virtual object Create(object parent, object input, XmlNode node) 
		{
			XmlNode n;
			CodeHighlighterConfiguration config				= new CodeHighlighterConfiguration();

			// optional
			n												= node.SelectSingleNode("cacheLanguage");
			// Convert.ToByte throws for non-numeric text or values outside 0 to 255, so "300"
			// fails the whole section instead of being clamped. "0" is accepted and turns off the
			// application cache in GetLanguage.
			if ((n != null) && (n.Attributes["minutes"] != null))
				config.CacheLanguageTimeout					= Convert.ToByte(n.Attributes["minutes"].InnerText);

			// Languages
			XmlNodeList list								= node.SelectNodes("languages/language");
			SyntaxLanguageConfiguration languageConfig;
			string key;
			foreach (XmlNode languageNode in list)
			{
				languageConfig								= new SyntaxLanguageConfiguration();
				// key and definitionPath are required: if either is missing, the indexer returns
				// null and this line throws.
				key											= languageNode.Attributes["key"].InnerText;
				languageConfig.DefinitionPath				= languageNode.Attributes["definitionPath"].InnerText;
				// An absent semanticParserType leaves the property null, and GetLanguage then
				// creates no parser.
				if (languageNode.Attributes["semanticParserType"] != null)
					languageConfig.SemanticParserType		= languageNode.Attributes["semanticParserType"].InnerText;

				// Resolve definition path
				if (languageConfig.DefinitionPath.StartsWith("~"))
					languageConfig.DefinitionPath			= HttpContext.Current.Server.MapPath(languageConfig.DefinitionPath);

				// A repeated key replaces the earlier entry, so the last language element with
				// that key wins.
				config.LanguageConfigs[key]					= languageConfig;
			}

			// optional
			n												= node.SelectSingleNode("lineNumberMargin");
			if ((n != null) && (n.Attributes["foreColor"] != null))
				config.LineNumberMarginForeColor			= Color.FromName(n.Attributes["foreColor"].InnerText);
			// Only a value of exactly one character is used; an empty or longer value is silently
			// ignored and the space stays.
			if ((n != null) && (n.Attributes["paddingCharacter"] != null) && (n.Attributes["paddingCharacter"].InnerText.Length == 1))
				config.LineNumberMarginPaddingCharacter		= n.Attributes["paddingCharacter"].InnerText[0];
			// Convert.ToBoolean accepts "true" or "false" in any case and throws on anything else,
			// such as "1".
			if ((n != null) && (n.Attributes["visible"] != null))
				config.LineNumberMarginVisible				= Convert.ToBoolean(n.Attributes["visible"].InnerText);


			// optional
			n												= node.SelectSingleNode("outlining");
			if ((n != null) && (n.Attributes["enabled"] != null))
				config.OutliningEnabled						= Convert.ToBoolean(n.Attributes["enabled"].InnerText);
			if ((n != null) && (n.Attributes["imagesPath"] != null))
				config.OutliningImagesPath					= n.Attributes["imagesPath"].InnerText;

			// optional
			n												= node.SelectSingleNode("spacesInTabs");
			if ((n != null) && (n.Attributes["spaces"] != null))
				config.SpacesInTabs							= Convert.ToByte(n.Attributes["spaces"].InnerText);

			return config;
		}
	}

	#endregion CodeHighlighterConfigurationSectionHandler
}
