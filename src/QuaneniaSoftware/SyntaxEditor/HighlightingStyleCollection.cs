using System;
using System.Xml;
using QuaneniaSoftware.Drawing;
using System.Drawing;
using QuaneniaSoftware.ComponentModel;

namespace QuaneniaSoftware.SyntaxEditor {
	/// <summary>
	/// Represents a collection of <see cref="HighlightingStyle" /> items.
	/// </summary>
	public class HighlightingStyleCollection : KeyedLogicalTreeNodeCollection {
	
		/// <summary>
		/// Initializes a new instance of the <see cref="HighlightingStyleCollection" /> class.
		/// </summary>
		public HighlightingStyleCollection() : this(null) {}

		/// <summary>
		/// Initializes a new instance of the <see cref="HighlightingStyleCollection" /> class.
		/// </summary>
		/// <param name="owner">The <see cref="ILogicalTreeNode" /> that owns the collection.</param>
		public HighlightingStyleCollection(ILogicalTreeNode owner) : base(owner) {
			// Every collection starts with this default style at index 0. A later Add with the
			// same key updates this style in place rather than inserting a second one.
			Add(new HighlightingStyle(StringDecoder.DecodeString("ᒭᓎᓏᓊᓞᓕᓝᒼᓝᓢᓕᓎ"), StringDecoder.DecodeString("ᒽᓎᓡᓝ"), Color.Black, Color.Empty, false, false, false));
		}

		/// <summary>
		/// Adds an instance of <see cref="HighlightingStyle" /> to the collection.
		/// </summary>
		/// <param name="style">An instance of <see cref="HighlightingStyle" />.</param>
		/// <returns>The index of the styles in the collection.</returns>
		public int Add(HighlightingStyle style) {
			// Keys are unique: a style whose key is already present updates the existing item, and
			// the instance passed in is never inserted.
			int index = IndexOf(style.Key);

			// Copy the style into an existing item
			if (index != -1) {
				// The key is not copied, because it already matches and cannot be changed.
				this[index].BackColor = style.BackColor;
				this[index].Bold      = style.Bold;
				this[index].ForeColor = style.ForeColor;
				this[index].Italic    = style.Italic;
				this[index].Name      = style.Name;
				this[index].Tag       = style.Tag;
				this[index].Underline = style.Underline;
				return index;
			}

			// New styles are always appended to the end, so the returned index equals the old
			// Count.
			index = Count;
			
			// Insert the style
			this.InsertCore(index, style);
			
			return index;
		}

		/// <summary>
		/// Occurs after an object has been added to the collection.
		/// </summary>
		/// <param name="index">The index where the item exists in the collection.</param>
		/// <param name="value">The value of the item.</param>
		protected override void OnObjectAdded(int index, ILogicalTreeNode value) {
			
			// Call the base implementation
			base.OnObjectAdded(index, value);
			
			((HighlightingStyle)value).SetIndex(IndexOf(value));
		}
		
		
		/// <summary>
		/// Returns an <see cref="XmlNode" /> that represents the object.
		/// </summary>
		public XmlNode ExportStyleSettings() {
			XmlDocument doc = new XmlDocument();
			XmlElement xmlStyles = doc.CreateElement(StringDecoder.DecodeString("ᒼᓝᓢᓕᓎᓜ"));
			XmlElement xmlCurrentStyle;

			foreach (HighlightingStyle currentStyle in this) {
				xmlCurrentStyle = doc.CreateElement(StringDecoder.DecodeString("ᒼᓝᓢᓕᓎ"));
				
				xmlCurrentStyle.SetAttribute(StringDecoder.DecodeString("ᒴᓎᓢ"), currentStyle.Key);
				xmlCurrentStyle.SetAttribute(StringDecoder.DecodeString("ᒷᓊᓖᓎ"), currentStyle.Name);
				// The fore colour is always written as formatted RGB. The back colour uses the
				// keyword when it is Color.Empty, so Import can restore an empty back colour.
				xmlCurrentStyle.SetAttribute(StringDecoder.DecodeString("ᒯᓘᓛᓎᒬᓘᓕᓘᓛ"), String.Format(StringDecoder.DecodeString("ᒌᓤᒙᒣᓁᒛᓦᓤᒚᒣᓁᒛᓦᓤᒛᒣᓁᒛᓦ"), currentStyle.ForeColor.R, currentStyle.ForeColor.G, currentStyle.ForeColor.B));
				if (currentStyle.BackColor != Color.Empty)
					xmlCurrentStyle.SetAttribute(StringDecoder.DecodeString("ᒫᓊᓌᓔᒬᓘᓕᓘᓛ"), String.Format(StringDecoder.DecodeString("ᒌᓤᒙᒣᓁᒛᓦᓤᒚᒣᓁᒛᓦᓤᒛᒣᓁᒛᓦ"), currentStyle.BackColor.R, currentStyle.BackColor.G, currentStyle.BackColor.B));
				else
					xmlCurrentStyle.SetAttribute(StringDecoder.DecodeString("ᒫᓊᓌᓔᒬᓘᓕᓘᓛ"), StringDecoder.DecodeString("ᒭᓎᓏᓊᓞᓕᓝ"));
				
				xmlCurrentStyle.SetAttribute(StringDecoder.DecodeString("ᒫᓘᓕᓍ"), currentStyle.Bold.ToString());
				xmlCurrentStyle.SetAttribute(StringDecoder.DecodeString("ᒲᓝᓊᓕᓒᓌ"), currentStyle.Italic.ToString());
				xmlCurrentStyle.SetAttribute(StringDecoder.DecodeString("ᒾᓗᓍᓎᓛᓕᓒᓗᓎ"), currentStyle.Underline.ToString());
				
				xmlStyles.AppendChild(xmlCurrentStyle);
			}

			return xmlStyles;
		}

		/// <summary>
		/// Initializes the object from the specified <see cref="XmlNode" />.
		/// </summary>
		/// <param name="node">An <see cref="XmlNode" /> object containing initialization data.</param>
		public void ImportStyleSettings(XmlNode node) {

			// Set an appropriate IsUpdating property
			ILogicalTreeNode ownerCore = OwnerCore;
			// Only a SyntaxLanguage owner is put into update mode while styles are replaced.
			if (ownerCore is SyntaxLanguage)
				((SyntaxLanguage)ownerCore).IsUpdating = true;

			try {
				foreach (XmlNode childNode in node.ChildNodes) {
					if (childNode is XmlElement) {
						XmlElement xmlCurrentStyle = (XmlElement)childNode;
					
						// Make sure a key attribute exists
						if (!xmlCurrentStyle.HasAttribute(StringDecoder.DecodeString("ᒴᓎᓢ")))
							throw new ApplicationException(StringDecoder.DecodeString("ᒽᓑᓎᒉᓑᓒᓐᓑᓕᓒᓐᓑᓝᓒᓗᓐᒉᓜᓝᓢᓕᓎᒉᓜᓎᓝᓝᓒᓗᓐᓜᒉᓍᓒᓍᒉᓗᓘᓝᒉᓌᓘᓗᓝᓊᓒᓗᒉᓊᒉᒐᒴᓎᓢᒐᒉᓊᓝᓝᓛᓒᓋᓞᓝᓎᒗ"));
					
						string key = xmlCurrentStyle.GetAttribute(StringDecoder.DecodeString("ᒴᓎᓢ"));
					
						// Only update styles whose key is already in the collection
						if (this.Contains(key)) {
							string currentName = xmlCurrentStyle.GetAttribute(StringDecoder.DecodeString("ᒷᓊᓖᓎ"));
							string currentForeground = xmlCurrentStyle.GetAttribute(StringDecoder.DecodeString("ᒯᓘᓛᓎᒬᓘᓕᓘᓛ"));
							// GetAttribute returns an empty string for a missing attribute, so each
							// value falls back to a decoded default before the string constructor
							// parses it.
							if (string.IsNullOrEmpty(currentForeground))
								currentForeground = StringDecoder.DecodeString("ᒫᓕᓊᓌᓔ");
						
							string currentBackground = xmlCurrentStyle.GetAttribute(StringDecoder.DecodeString("ᒫᓊᓌᓔᒬᓘᓕᓘᓛ"));
							if (string.IsNullOrEmpty(currentBackground))
								currentBackground = StringDecoder.DecodeString("ᒭᓎᓏᓊᓞᓕᓝ");
						
							string currentBold = xmlCurrentStyle.GetAttribute(StringDecoder.DecodeString("ᒫᓘᓕᓍ"));
							if (string.IsNullOrEmpty(currentBold))
								currentBold = StringDecoder.DecodeString("ᓏᓊᓕᓜᓎ");
						
							string currentItalic = xmlCurrentStyle.GetAttribute(StringDecoder.DecodeString("ᒲᓝᓊᓕᓒᓌ"));
							if (string.IsNullOrEmpty(currentItalic))
								currentItalic = StringDecoder.DecodeString("ᓏᓊᓕᓜᓎ");

							string currentUnderline = xmlCurrentStyle.GetAttribute(StringDecoder.DecodeString("ᒾᓗᓍᓎᓛᓕᓒᓗᓎ"));
							if (string.IsNullOrEmpty(currentUnderline))
								currentUnderline = StringDecoder.DecodeString("ᓏᓊᓕᓜᓎ");
						
							// Because the key exists, Add copies these values into the current style
							// instead of inserting a new one.
							this.Add(new HighlightingStyle(key, currentName, currentForeground, currentBackground, currentBold, currentItalic, currentUnderline));
						}
					}
				}
			}
			finally {
				// Reset the IsUpdating property, also when a style fails to import
				if (ownerCore is SyntaxLanguage)
					((SyntaxLanguage)ownerCore).IsUpdating = false;
			}
		}

		/////////////////////////////////////////////////////////////////////////////////////////////////////////////////

		/// <summary>
		/// Gets the <see cref="HighlightingStyle" /> at the specified index.
		/// </summary>
		[System.Runtime.CompilerServices.IndexerName("Item")]
		public HighlightingStyle this[int index] {
			get {
				return (HighlightingStyle)InnerList[index];
			}
		}

		/// <summary>
		/// Gets the <see cref="HighlightingStyle" /> associated with the specified key.
		/// </summary>
		[System.Runtime.CompilerServices.IndexerName("Item")]
		public HighlightingStyle this[string key] {
			get {
				int index = IndexOf(key);
				// Returns null rather than throwing when the key is unknown.
				if (index != -1)
					return this[index];
				return null;
			}
		}
	}

}
