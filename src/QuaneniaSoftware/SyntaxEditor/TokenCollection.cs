using System.Collections;

namespace QuaneniaSoftware.SyntaxEditor {
	/// <summary>
	/// Represents the tokens of a <see cref="Document" />, in the order of the text.
	/// </summary>
	public class TokenCollection : ILexicalParser, IEnumerable {
		private Document  document;
		private int       parsedVersion = -1;
		private bool      lexOnly;
		private ArrayList tokens        = new ArrayList();

		internal TokenCollection(Document document) {
			this.document = document;
		}

		/// <summary>
		/// Returns an enumerator that iterates through the tokens.
		/// </summary>
		public IEnumerator GetEnumerator() {
			return tokens.GetEnumerator();
		}

		/// <summary>
		/// Lexes the whole text when the text or the language has changed since it was last lexed. No semantic parser is
		/// asked: the automatic outlining comes from the parse that follows <see cref="SemanticParser.BeginParse" />.
		/// </summary>
		public void Update() {
			if (parsedVersion == document.Version)
				return;
			int offset = 0;
			lexOnly = true;
			new SyntaxRenderer().ProcessParse(document.Language, document.GetTextBuilder(), ref offset, document.Length, this, null, int.MaxValue);
		}

		void ILexicalParser.PreParse(int startOffset) {
			int index = tokens.Count;
			while ((index > 0) && (((Token)tokens[index - 1]).StartOffset >= startOffset))
				index--;
			tokens.RemoveRange(index, tokens.Count - index);
		}

		bool ILexicalParser.SetLexicalParseData(int offset, int length, ILexicalParseData parseData, out Token token) {
			token = new Token(offset, length, parseData);
			tokens.Add(token);
			return true;
		}

		void ILexicalParser.PostParse() {
			parsedVersion = document.Version;
			if ((!lexOnly) && (document.Outlining.Mode == OutliningMode.Automatic))
				document.Outlining.UpdateAutomaticOutlining(this);
			lexOnly = false;
		}

		/////////////////////////////////////////////////////////////////////////////////////////////////////////////////

		/// <summary>
		/// Gets the number of tokens.
		/// </summary>
		public int Count {
			get {
				return tokens.Count;
			}
		}

		/// <summary>
		/// Gets the <see cref="Token" /> at the specified index.
		/// </summary>
		public Token this[int index] {
			get {
				return (Token)tokens[index];
			}
		}
	}
}
