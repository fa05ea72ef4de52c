namespace QuaneniaSoftware.SyntaxEditor {
	/// <summary>
	/// Lists the various types of lexical patterns.
	/// </summary>
	public enum LexicalPatternType {
		
		/// <summary>
		/// Explicit text-pattern matching.
		/// </summary>
		Explicit,
		
		/// <summary>
		/// Regular expression matching.
		/// </summary>
		Regex
	}
}
