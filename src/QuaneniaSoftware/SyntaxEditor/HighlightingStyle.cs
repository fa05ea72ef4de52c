using System;
using System.Drawing;
using QuaneniaSoftware.Drawing;
using QuaneniaSoftware.ComponentModel;

namespace QuaneniaSoftware.SyntaxEditor {
	/// <summary>
	/// Represents a coloring style for tokens.
	/// </summary>
	public class HighlightingStyle : LogicalTreeNodeBase, IKeyedLogicalTreeNode {
		private bool    bold;
		private int     index;
		private string  key;
		private string  name;
		private bool    italic;
		private Color   backColor    = Color.Empty;
		private Color   foreColor    = SystemColors.WindowText;
		private object  tag;
		private bool    underline;

		/// <summary>
		/// Initializes a new instance of the <see cref="HighlightingStyle"/> class.
		/// </summary>
		/// <param name="key">A unique string identifying the object.</param>
		/// <param name="name">A string identifying the object to the user.</param>
		/// <param name="foreColor">The fore <see cref="Color" />.</param>
		/// <param name="backColor">The back <see cref="Color" />.</param>
		/// <param name="bold"><b>true</b> if the style is bold; otherwise, <b>false</b>.</param>
		/// <param name="italic"><b>true</b> if the style is italic; otherwise, <b>false</b>.</param>
		/// <param name="underline"><b>true</b> if the style is underlined; otherwise, <b>false</b>.</param>
		public HighlightingStyle(string key, string name, Color foreColor, Color backColor, bool bold, bool italic, bool underline) {
			this.key       = key;
			this.name      = name;
			this.foreColor = foreColor;
			this.backColor = backColor;
			this.bold      = bold;
			this.italic    = italic;
			this.underline = underline;

			Initialize();
		}
		
		/// <summary>
		/// Initializes a new instance of the HighlightingStyle class.
		/// </summary>
		/// <param name="key">A unique string identifying the object.</param>
		/// <param name="name">A string identifying the object to the user.</param>
		/// <param name="foreColor">The fore color as a web color, or a keyword for an empty color.</param>
		/// <param name="backColor">The back color as a web color, or a keyword for an empty color.</param>
		/// <param name="bold">A text value indicating whether the style is bold.</param>
		/// <param name="italic">A text value indicating whether the style is italic.</param>
		/// <param name="underline">A text value indicating whether the style is underlined.</param>
		internal HighlightingStyle(string key, string name, string foreColor, string backColor, string bold, string italic, string underline) {
			// The string overload calls ToLower on every argument, so none of them may be null.
			// Import always supplies non-null values for the colour and flag arguments.
			if (foreColor.ToLower() == StringDecoder.DecodeString("ᓍᓎᓏᓊᓞᓕᓝ"))
				this.foreColor = Color.Empty;
			else
				this.foreColor = UIColor.FromWebColor(foreColor).ToColor();
			
			if (backColor.ToLower() == StringDecoder.DecodeString("ᓍᓎᓏᓊᓞᓕᓝ"))
				this.backColor = Color.Empty;
			else
				this.backColor = UIColor.FromWebColor(backColor).ToColor();
			
			this.key       = key;
			this.name      = name;
			
			// Each flag is true only when it matches the decoded text, ignoring case. Any other
			// text, including an empty string, gives false.
			this.bold      = (bold.ToLower() == StringDecoder.DecodeString("ᓝᓛᓞᓎ"));
			this.italic    = (italic.ToLower() == StringDecoder.DecodeString("ᓝᓛᓞᓎ"));
			this.underline = (underline.ToLower() == StringDecoder.DecodeString("ᓝᓛᓞᓎ"));

			Initialize();
		}

		/// <summary>
		/// Initializes the object.
		/// </summary>
		private void Initialize() {
			// A display name is generated only when the name is null. An empty string is kept as
			// it is, so a style imported without a name attribute keeps an empty name.
			if (name == null) {
				name = string.Empty;
		
				// Generate a display name from the key...
				bool lastUpper = false;
				// With separator S, the key "myKey" becomes "my" S "Key", and "XMLData" becomes
				// "XML" S "Data". A run of capitals stays together, and a separator goes before
				// its last capital only when a lower-case letter follows.
				for (int i = 0; i < key.Length; i++) {
					//...add a separator upon encountering an upper case character as long as it's not the
					//   first character in the string and the name doesn't already end with a separator.
					if ((i > 0) && (!name.EndsWith(StringDecoder.DecodeString("ᒉ"))) && (char.IsUpper(key[i]))) {
						//...a separator is also added when the next character is lower case; this keeps
						//   runs of upper case characters together.
						if ((i != key.Length - 1) && (char.IsLower(key[i + 1])))
							name += StringDecoder.DecodeString("ᒉ");
						else if (!lastUpper)
							name += StringDecoder.DecodeString("ᒉ");
					}
					name += key[i];
					lastUpper = char.IsUpper(key[i]);
				}
				
				// The 6 in Substring must equal the length of the decoded suffix string, or the
				// name will be cut at the wrong place.
				if (name.EndsWith(StringDecoder.DecodeString("ᒉᒼᓝᓢᓕᓎ")))
					name = name.Substring(0, name.Length - 6);
			}
		}

		/// <summary>
		/// Returns a string describing the formatting of the style.
		/// </summary>
		/// <param name="baseColor">The back color to use when the style has no back color of its own.</param>
		/// <returns>A string describing the formatting of the style.</returns>
		internal string ToCssString(Color baseColor) {
			string css = string.Empty;
			// The style's own back colour wins over baseColor. If both are Color.Empty, no
			// background entry is written at all.
			if (backColor != Color.Empty)
				css += StringDecoder.DecodeString("ᓋᓊᓌᓔᓐᓛᓘᓞᓗᓍᒖᓌᓘᓕᓘᓛᒣᒉ") + String.Format(StringDecoder.DecodeString("ᒌᓤᒙᒣᓁᒛᓦᓤᒚᒣᓁᒛᓦᓤᒛᒣᓁᒛᓦ"), backColor.R, backColor.G, backColor.B) + StringDecoder.DecodeString("ᒤᒉ");
			else if (baseColor != Color.Empty)
				css += StringDecoder.DecodeString("ᓋᓊᓌᓔᓐᓛᓘᓞᓗᓍᒖᓌᓘᓕᓘᓛᒣᒉ") + String.Format(StringDecoder.DecodeString("ᒌᓤᒙᒣᓁᒛᓦᓤᒚᒣᓁᒛᓦᓤᒛᒣᓁᒛᓦ"), baseColor.R, baseColor.G, baseColor.B) + StringDecoder.DecodeString("ᒤᒉ");
			
			// Each entry ends with the same decoded terminator, so entries can be appended in any
			// order. An empty result means the style sets nothing.
			if (foreColor != Color.Empty)
				css += StringDecoder.DecodeString("ᓌᓘᓕᓘᓛᒣᒉ") + String.Format(StringDecoder.DecodeString("ᒌᓤᒙᒣᓁᒛᓦᓤᒚᒣᓁᒛᓦᓤᒛᒣᓁᒛᓦ"), foreColor.R, foreColor.G, foreColor.B) + StringDecoder.DecodeString("ᒤᒉ");
			
			if (bold)
				css += StringDecoder.DecodeString("ᓏᓘᓗᓝᒖᓠᓎᓒᓐᓑᓝᒣᒉᓋᓘᓕᓍᒤᒉ");
			
			if (italic)
				css += StringDecoder.DecodeString("ᓏᓘᓗᓝᒖᓜᓝᓢᓕᓎᒣᒉᓒᓝᓊᓕᓒᓌᒤᒉ");
			
			if (underline)
				css += StringDecoder.DecodeString("ᓝᓎᓡᓝᒖᓍᓎᓌᓘᓛᓊᓝᓒᓘᓗᒣᒉᓞᓗᓍᓎᓛᓕᓒᓗᓎᒤᒉ");

			return css;
		}

		/// <summary>
		/// Returns a value indicating if the specified style has the same font formatting.
		/// </summary>
		/// <param name="style">An instance of <see cref="HighlightingStyle" /> to compare to.</param>
		/// <returns>
		/// <see langword="true" /> if the bold, italic and underline settings match; otherwise, <see langword="false" />.
		/// </returns>
		internal bool IsVisuallyEqual(HighlightingStyle style) {
			// Colours are ignored here; only the font flags are compared.
			return	 (bold == style.bold) &&
					 (italic == style.italic) &&
					 (underline == style.underline);
		}

		/// <summary>
		/// Gets the index of the object in its collection.
		/// </summary>
		/// <returns>The index of the object.</returns>
		internal int GetIndex() {
			return index;
		}

		/// <summary>
		/// Sets the index of the object in its collection.
		/// </summary>
		/// <param name="value">The index of the object.</param>
		internal void SetIndex(int value) {
			index = value;
		}

		/////////////////////////////////////////////////////////////////////////////////////////////////////////////////

		/// <summary>
		/// Gets or sets the background color.
		/// </summary>
		public Color BackColor {
			get {
				return backColor;
			}
			set {
				if (backColor == value)
					return;
				backColor = value;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the object is bold.
		/// </summary>
		public bool Bold {
			get {
				return bold;
			}
			set {
				if (bold == value)
					return;
				bold = value;
			}
		}
		
		/// <summary>
		/// Copies the HighlightingStyle into a new HighlightingStyle object.
		/// </summary>
		/// <returns>A clone of this HighlightingStyle.</returns>
		public virtual HighlightingStyle Clone() {
			// The Color overload is used, so the name is copied as it stands and no display name
			// is regenerated. The index is not copied and stays 0 until the clone is added to a
			// collection.
			HighlightingStyle style = new HighlightingStyle(Key, name, foreColor, backColor, bold, italic, underline);
			style.tag = tag;
			return style;
		}

		/// <summary>
		/// Releases the unmanaged resources used by the object, and may optionally release the managed resources.
		/// </summary>
		/// <param name="disposing"><b>true</b> to release both managed and unmanaged resources; <b>false</b> to release only unmanaged resources.</param>
		protected override void Dispose(bool disposing) {
			
			// Call the base implementation
			base.Dispose(disposing);
		}
		
		/// <summary>
		/// Determines whether the specified object is equal to the current object.
		/// </summary>
		/// <param name="obj">The <see cref="Object" /> to compare with the current <see cref="HighlightingStyle" />.</param>
		/// <returns>
		/// <see langword="true" /> if the specified object is equal to the current <see cref="HighlightingStyle" />; otherwise, <see langword="false" />.
		/// </returns>
		public override bool Equals(object obj) {
			
			// Make sure the object is the same type
			if ((obj == null) || (!(obj is HighlightingStyle)))
				return false;
			
			HighlightingStyle style = (HighlightingStyle)obj;
			
			// Compare the properties
			return	 (Key == style.Key) &&
					 (foreColor == style.foreColor) &&
					 (backColor == style.backColor) &&
					 (bold == style.bold) &&
					 (italic == style.italic) &&
					 (underline == style.underline) &&
					 (name == style.name);
		}

		/// <summary>
		/// Gets or sets the foreground color.
		/// </summary>
		public Color ForeColor {
			get {
				return foreColor;
			}
			set {
				if (foreColor == value)
					return;
				foreColor = value;
			}
		}

		/// <summary>
		/// Serves as a hash function for a particular type.
		/// </summary>
		/// <returns>A hash code for the current <see cref="HighlightingStyle" />.</returns>
		public override int GetHashCode() {
			
			// Call the base if the Key has not been initialized
			if (key == null)
				return base.GetHashCode();
			
			// Return the hash code of the key
			return key.GetHashCode();
		}

		/// <summary>
		/// Gets or sets a value indicating whether the object is in italic style.
		/// </summary>
		public bool Italic {
			get {
				return italic;
			}
			set {
				if (italic == value)
					return;
				italic = value;
			}
		}

		/// <summary>
		/// Gets the unique string identifying the object.
		/// </summary>
		public string Key {
			get {
				return key;
			}
		}

		/// <summary>
		/// Gets or sets the string identifying the object to the user.
		/// </summary>
		public string Name {
			get {
				return name;
			}
			set {
				if (name == value)
					return;
				name = value;
			}
		}

		/// <summary>
		/// Gets or sets the object containing data to associate with the object.
		/// </summary>
		public object Tag {
			get {
				return tag;
			}
			set {
				tag = value;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the object is underlined.
		/// </summary>
		public bool Underline {
			get {
				return underline;
			}
			set {
				if (underline == value)
					return;
				underline = value;
			}
		}
	}
}
