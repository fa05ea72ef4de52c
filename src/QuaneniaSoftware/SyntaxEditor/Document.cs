using System.Text;

namespace QuaneniaSoftware.SyntaxEditor {
	/// <summary>
	/// Represents text in a <see cref="SyntaxLanguage" />, with its tokens and outlining.
	/// </summary>
	public class Document {
		private SyntaxLanguage    language;
		private DocumentOutlining outlining;
		private StringBuilder     text = new StringBuilder();
		private TokenCollection   tokens;
		private int               version;

		/// <summary>
		/// Initializes a new instance of the <see cref="Document" /> class.
		/// </summary>
		public Document() {
			tokens    = new TokenCollection(this);
			outlining = new DocumentOutlining(this);
		}

		/// <summary>
		/// Sets the language of the text.
		/// </summary>
		/// <param name="language">The <see cref="SyntaxLanguage" /> of the text.</param>
		public void ApplyLanguage(SyntaxLanguage language) {
			this.language = language;
			version++;
		}

		/// <summary>
		/// Returns the number of lines of the text.
		/// </summary>
		public int GetLineCount() {
			int count = 1;
			for (int i = 0; i < text.Length; i++) {
				if (text[i] == '\n')
					count++;
			}
			return count;
		}

		/// <summary>
		/// Returns the <see cref="StringBuilder" /> that holds the text.
		/// </summary>
		public StringBuilder GetTextBuilder() {
			return text;
		}

		/// <summary>
		/// Returns the text of a token.
		/// </summary>
		/// <param name="token">A <see cref="Token" /> of the document.</param>
		public string GetTokenText(Token token) {
			return text.ToString(token.StartOffset, token.Length);
		}

		/////////////////////////////////////////////////////////////////////////////////////////////////////////////////

		/// <summary>
		/// Gets the language of the text.
		/// </summary>
		public SyntaxLanguage Language {
			get {
				return language;
			}
		}

		/// <summary>
		/// Gets the length of the text.
		/// </summary>
		public int Length {
			get {
				return text.Length;
			}
		}

		/// <summary>
		/// Gets the outlining of the text.
		/// </summary>
		public DocumentOutlining Outlining {
			get {
				return outlining;
			}
		}

		/// <summary>
		/// Gets or sets the text.
		/// </summary>
		public string Text {
			get {
				return text.ToString();
			}
			set {
				text = new StringBuilder(value);
				version++;
			}
		}

		/// <summary>
		/// Gets the character at the specified offset.
		/// </summary>
		public char this[int offset] {
			get {
				return text[offset];
			}
		}

		/// <summary>
		/// Gets the tokens of the text.
		/// </summary>
		public TokenCollection Tokens {
			get {
				return tokens;
			}
		}

		/// <summary>
		/// Gets a number that changes whenever the text or the language changes.
		/// </summary>
		internal int Version {
			get {
				return version;
			}
		}
	}
}
