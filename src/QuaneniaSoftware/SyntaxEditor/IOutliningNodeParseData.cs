namespace QuaneniaSoftware.SyntaxEditor {
	/// <summary>
	/// Represents parse information for an outlining node.
	/// </summary>
	public interface IOutliningNodeParseData {

		/// <summary>
		/// Gets a value indicating if the outlining node should have a visible indicator.
		/// </summary>
		bool IndicatorVisible { get; }

		/// <summary>
		/// Gets a value indicating if the outlining node is a language transition.
		/// </summary>
		bool IsLanguageTransition { get; }

		/// <summary>
		/// Gets a unique string identifying the outlining node.
		/// </summary>
		string Key { get; }

	}
}
