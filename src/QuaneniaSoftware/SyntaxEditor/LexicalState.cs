using QuaneniaSoftware.ComponentModel;

namespace QuaneniaSoftware.SyntaxEditor {
	/// <summary>
	/// Represents a state of the lexer, with the pattern groups and child states that apply in it.
	/// </summary>
	public class LexicalState : IKeyedLogicalTreeNode {
		private LexicalStateCollection          childLexicalStates = new LexicalStateCollection(null);
		private HighlightingStyle               defaultHighlightingStyle;
		private int                             defaultTokenID;
		private string                          defaultTokenKey;
		private LexicalStateDeserializationData deserializationData;
		private int                             id;
		private string                          key;
		private SyntaxLanguage                  language;
		private LexicalPatternGroupCollection   lexicalPatternGroups;
		private LexicalScopeCollection          lexicalScopes;
		private LexicalState                    lexicalStateTransitionLexicalState;

		/// <summary>
		/// Initializes a new instance of the <see cref="LexicalState" /> class.
		/// </summary>
		/// <param name="key">A unique string identifying the object.</param>
		public LexicalState(string key) {
			this.key             = key;
			lexicalPatternGroups = new LexicalPatternGroupCollection(this);
			lexicalScopes        = new LexicalScopeCollection(this);
		}

		internal LexicalStateDeserializationData GetDeserializationData() {
			return deserializationData;
		}

		internal void SetDeserializationData(LexicalStateDeserializationData data) {
			deserializationData = data;
		}

		/////////////////////////////////////////////////////////////////////////////////////////////////////////////////

		/// <summary>
		/// Gets the lexical states that can be entered from this one through their scopes.
		/// </summary>
		public LexicalStateCollection ChildLexicalStates {
			get {
				return childLexicalStates;
			}
		}

		/// <summary>
		/// Gets the style of text that no pattern group matches.
		/// </summary>
		public HighlightingStyle DefaultHighlightingStyle {
			get {
				return defaultHighlightingStyle;
			}
			internal set {
				defaultHighlightingStyle = value;
			}
		}

		/// <summary>
		/// Gets or sets the ID of the tokens made of text that no pattern group matches.
		/// </summary>
		public int DefaultTokenID {
			get {
				return defaultTokenID;
			}
			set {
				defaultTokenID = value;
			}
		}

		/// <summary>
		/// Gets or sets the key of the tokens made of text that no pattern group matches.
		/// </summary>
		public string DefaultTokenKey {
			get {
				return defaultTokenKey;
			}
			set {
				defaultTokenKey = value;
			}
		}

		/// <summary>
		/// Gets or sets the ID of the lexical state.
		/// </summary>
		public int ID {
			get {
				return id;
			}
			set {
				id = value;
			}
		}

		/// <summary>
		/// Gets the unique string identifying the object.
		/// </summary>
		public string Key {
			get {
				return key;
			}
		}

		/// <summary>
		/// Gets the language the lexical state belongs to.
		/// </summary>
		public SyntaxLanguage Language {
			get {
				return language;
			}
			internal set {
				language = value;
			}
		}

		/// <summary>
		/// Gets the pattern groups of the lexical state.
		/// </summary>
		public LexicalPatternGroupCollection LexicalPatternGroups {
			get {
				return lexicalPatternGroups;
			}
		}

		/// <summary>
		/// Gets the scopes that enter and leave the lexical state.
		/// </summary>
		public LexicalScopeCollection LexicalScopes {
			get {
				return lexicalScopes;
			}
		}

		/// <summary>
		/// Gets the default state of the child language that lexes the text inside this state's scope, if any.
		/// </summary>
		public LexicalState LexicalStateTransitionLexicalState {
			get {
				return lexicalStateTransitionLexicalState;
			}
			internal set {
				lexicalStateTransitionLexicalState = value;
			}
		}
	}
}
