namespace QuaneniaSoftware.SyntaxEditor {
	/// <summary>
	/// Specifies the type of action to take on a node.
	/// </summary>
	public enum OutliningNodeAction {

		/// <summary>
		/// No change for the node.
		/// </summary>
		NoChange,

		/// <summary>
		/// The node starts.
		/// </summary>
		Start,

		/// <summary>
		/// The node ends.
		/// </summary>
		End
	}
}
