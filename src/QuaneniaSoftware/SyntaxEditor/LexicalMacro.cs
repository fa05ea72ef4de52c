using QuaneniaSoftware.ComponentModel;

namespace QuaneniaSoftware.SyntaxEditor {
	/// <summary>
	/// Represents a named regular expression fragment that regex patterns use as <c>{Key}</c>.
	/// </summary>
	public class LexicalMacro : IKeyedLogicalTreeNode {
		private string key;
		private string pattern;

		/// <summary>
		/// Initializes a new instance of the <see cref="LexicalMacro" /> class.
		/// </summary>
		/// <param name="key">A unique string identifying the object.</param>
		/// <param name="pattern">The regular expression fragment.</param>
		public LexicalMacro(string key, string pattern) {
			this.key     = key;
			this.pattern = pattern;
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
		/// Gets the regular expression fragment.
		/// </summary>
		public string Pattern {
			get {
				return pattern;
			}
		}
	}
}
