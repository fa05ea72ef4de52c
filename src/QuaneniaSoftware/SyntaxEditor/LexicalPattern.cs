using System.Text.RegularExpressions;

namespace QuaneniaSoftware.SyntaxEditor {
	/// <summary>
	/// Represents one pattern of a <see cref="LexicalPatternGroup" />.
	/// </summary>
	public class LexicalPattern {
		private string pattern;

		/// <summary>
		/// The compiled regular expression, anchored at the offset where it is tried; set by
		/// <see cref="LexicalPatternGroup" /> for regex groups only.
		/// </summary>
		internal Regex Regex;

		/// <summary>
		/// Initializes a new instance of the <see cref="LexicalPattern" /> class.
		/// </summary>
		/// <param name="pattern">The text, or regular expression, to match.</param>
		public LexicalPattern(string pattern) {
			this.pattern = pattern;
		}

		/// <summary>
		/// Gets the text, or regular expression, to match.
		/// </summary>
		public string Pattern {
			get {
				return pattern;
			}
		}
	}
}
