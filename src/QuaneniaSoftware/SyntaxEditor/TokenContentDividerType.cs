namespace QuaneniaSoftware.SyntaxEditor {
	/// <summary>
	/// Specifies the type of content divider to use for a token.
	/// </summary>
	public enum TokenContentDividerType {
		/// <summary>
		/// Use the default value from the LexicalPatternGroup.
		/// </summary>
		LexicalPatternGroup,

		/// <summary>
		/// The token should start a new content divider group.
		/// </summary>
		Before,

		/// <summary>
		/// The token should end a content divider group.
		/// </summary>
		After,

		/// <summary>
		/// The token is not part of a content divider group.
		/// </summary>
		None
	}
}
