namespace QuaneniaSoftware.SyntaxEditor {
	/// <summary>
	/// Specifies the type of automatic outlining support.
	/// </summary>
	public enum AutomaticOutliningSupportType {

		/// <summary>
		/// All languages supported.
		/// </summary>
		All,

		/// <summary>
		/// A single language only.
		/// </summary>
		SingleLanguageOnly,

		/// <summary>
		/// More than one language only.
		/// </summary>
		MultipleLanguagesOnly
	}
}
