namespace QuaneniaSoftware.SyntaxEditor {
	/// <summary>
	/// Finds the outlining regions of a language's tokens. The base finds none; a language's configuration can
	/// supply a subclass.
	/// </summary>
	public class SemanticParser {

		/// <summary>
		/// Occurs after the document's tokens have been parsed.
		/// </summary>
		/// <param name="document">The document.</param>
		public virtual void AfterParse(Document document) {}

		/// <summary>
		/// Occurs after parsing, once markers have been translated.
		/// </summary>
		/// <param name="document">The document.</param>
		public virtual void AfterParseAfterMarkerTranslation(Document document) {}

		/// <summary>
		/// Occurs before an outlining node is written.
		/// </summary>
		/// <param name="node">The node.</param>
		public virtual void BeginOutliningParse(OutliningNode node) {}

		/// <summary>
		/// Occurs before the document's tokens are parsed.
		/// </summary>
		/// <param name="document">The document.</param>
		public virtual void BeginParse(Document document) {}

		/// <summary>
		/// Returns whether a token starts or ends an outlining node.
		/// </summary>
		/// <param name="token">The token.</param>
		/// <param name="outliningKey">The key of the node the token starts or ends.</param>
		/// <returns>The <see cref="OutliningNodeAction" /> for the token.</returns>
		public virtual OutliningNodeAction GetTokenOutliningAction(Token token, out string outliningKey) {
			outliningKey = null;
			return OutliningNodeAction.NoChange;
		}
	}
}
