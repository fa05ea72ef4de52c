using QuaneniaSoftware.ComponentModel;

namespace QuaneniaSoftware.SyntaxEditor {
	/// <summary>
	/// Represents the pattern groups that enter and leave a <see cref="LexicalState" />.
	/// </summary>
	public class LexicalScope : ILogicalTreeNode {
		private LexicalScopeDeserializationData deserializationData;
		private LexicalPatternGroup             endLexicalPatternGroup;
		private LexicalState                    lexicalState;
		private LexicalStateTransition          lexicalStateTransition;
		private LexicalPatternGroup             startLexicalPatternGroup;

		internal LexicalScopeDeserializationData GetDeserializationData() {
			return deserializationData;
		}

		internal void SetDeserializationData(LexicalScopeDeserializationData data) {
			deserializationData = data;
		}

		/// <summary>
		/// Gets or sets the pattern group that leaves the lexical state, or <see langword="null" /> when the state lasts while its own groups match.
		/// </summary>
		public LexicalPatternGroup EndLexicalPatternGroup {
			get {
				return endLexicalPatternGroup;
			}
			set {
				endLexicalPatternGroup = value;
				if (value != null)
					value.LexicalScope = this;
			}
		}

		/// <summary>
		/// Gets the lexical state the scope belongs to.
		/// </summary>
		public LexicalState LexicalState {
			get {
				return lexicalState;
			}
			internal set {
				lexicalState = value;
			}
		}

		/// <summary>
		/// Gets the transition that follows the end of the scope, if any.
		/// </summary>
		public LexicalStateTransition LexicalStateTransition {
			get {
				return lexicalStateTransition;
			}
			internal set {
				lexicalStateTransition = value;
			}
		}

		/// <summary>
		/// Gets or sets the pattern group that enters the lexical state.
		/// </summary>
		public LexicalPatternGroup StartLexicalPatternGroup {
			get {
				return startLexicalPatternGroup;
			}
			set {
				startLexicalPatternGroup = value;
				if (value != null)
					value.LexicalScope = this;
			}
		}
	}
}
