namespace QuaneniaSoftware.SyntaxEditor {
	/// <summary>
	/// Represents the lexical state that follows the end of a <see cref="LexicalScope" />, and the scope that ends it.
	/// </summary>
	public class LexicalStateTransition {
		private LexicalScope childLexicalScope;
		private LexicalState childLexicalState;

		/// <summary>
		/// Initializes a new instance of the <see cref="LexicalStateTransition" /> class.
		/// </summary>
		/// <param name="childLexicalState">The lexical state that is entered.</param>
		/// <param name="childLexicalScope">The scope whose end pattern group leaves the lexical state.</param>
		public LexicalStateTransition(LexicalState childLexicalState, LexicalScope childLexicalScope) {
			this.childLexicalState = childLexicalState;
			this.childLexicalScope = childLexicalScope;
		}

		/// <summary>
		/// Gets the scope whose end pattern group leaves the lexical state.
		/// </summary>
		public LexicalScope ChildLexicalScope {
			get {
				return childLexicalScope;
			}
		}

		/// <summary>
		/// Gets the lexical state that is entered.
		/// </summary>
		public LexicalState ChildLexicalState {
			get {
				return childLexicalState;
			}
		}
	}
}
