namespace QuaneniaSoftware.SyntaxEditor {
	/// <summary>
	/// Specifies the outlining mode.
	/// </summary>
	public enum OutliningMode {

		/// <summary>
		/// No outlining.
		/// </summary>
		None,

		/// <summary>
		/// Outlining is performed manually.
		/// </summary>
		Manual,

		/// <summary>
		/// Outlining is performed automatically.
		/// </summary>
		Automatic
	}
}
