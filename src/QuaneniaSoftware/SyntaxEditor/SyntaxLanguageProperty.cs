using QuaneniaSoftware.ComponentModel;

namespace QuaneniaSoftware.SyntaxEditor {
	/// <summary>
	/// Represents a named value of a <see cref="SyntaxLanguage" />.
	/// </summary>
	public class SyntaxLanguageProperty : IKeyedLogicalTreeNode {
		private string key;
		private string value;

		/// <summary>
		/// Initializes a new instance of the <see cref="SyntaxLanguageProperty" /> class.
		/// </summary>
		/// <param name="key">A unique string identifying the object.</param>
		/// <param name="value">The value of the property.</param>
		public SyntaxLanguageProperty(string key, string value) {
			this.key   = key;
			this.value = value;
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
		/// Gets the value of the property.
		/// </summary>
		public string Value {
			get {
				return value;
			}
		}
	}
}
