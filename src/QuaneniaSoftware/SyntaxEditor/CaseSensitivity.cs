namespace QuaneniaSoftware.SyntaxEditor {
	/// <summary>
	/// Specifies a case sensitivity mode.
	/// </summary>
	public enum CaseSensitivity {

		/// <summary>
		/// Upper and lower case are treated as different.
		/// </summary>
		Sensitive,

		/// <summary>
		/// Upper and lower case are treated as the same.
		/// </summary>
		Insensitive,

		/// <summary>
		/// Case is automatically corrected.
		/// </summary>
		AutoCorrect
	}
}
