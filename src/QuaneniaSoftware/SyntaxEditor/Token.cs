namespace QuaneniaSoftware.SyntaxEditor {
	/// <summary>
	/// Represents a piece of a <see cref="Document" />'s text that the lexer made.
	/// </summary>
	public class Token {
		private LexicalParseFlags flags;
		private HighlightingStyle highlightingStyle;
		private int               id;
		private string            key;
		private SyntaxLanguage    language;
		private int               length;
		private LexicalState      lexicalState;
		private int               startOffset;

		internal Token(int startOffset, int length, ILexicalParseData parseData) {
			this.startOffset  = startOffset;
			this.length       = length;
			flags             = parseData.Flags;
			highlightingStyle = parseData.HighlightingStyle;
			id                = parseData.TokenID;
			key               = parseData.TokenKey;
			language          = parseData.Language;
			lexicalState      = parseData.LexicalState;
		}

		/// <summary>
		/// Gets the offset just after the token.
		/// </summary>
		public int EndOffset {
			get {
				return startOffset + length;
			}
		}

		/// <summary>
		/// Gets the flags of the token.
		/// </summary>
		public LexicalParseFlags Flags {
			get {
				return flags;
			}
		}

		/// <summary>
		/// Gets the style of the token.
		/// </summary>
		public HighlightingStyle HighlightingStyle {
			get {
				return highlightingStyle;
			}
		}

		/// <summary>
		/// Gets the ID of the token.
		/// </summary>
		public int ID {
			get {
				return id;
			}
		}

		/// <summary>
		/// Gets the key of the token.
		/// </summary>
		public string Key {
			get {
				return key;
			}
		}

		/// <summary>
		/// Gets the language of the token.
		/// </summary>
		public SyntaxLanguage Language {
			get {
				return language;
			}
		}

		/// <summary>
		/// Gets the length of the token.
		/// </summary>
		public int Length {
			get {
				return length;
			}
		}

		/// <summary>
		/// Gets the lexical state of the token.
		/// </summary>
		public LexicalState LexicalState {
			get {
				return lexicalState;
			}
		}

		/// <summary>
		/// Gets the offset where the token starts.
		/// </summary>
		public int StartOffset {
			get {
				return startOffset;
			}
		}
	}
}
