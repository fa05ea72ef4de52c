using System;
using System.Collections;
using System.Text.RegularExpressions;
using QuaneniaSoftware.ComponentModel;

namespace QuaneniaSoftware.SyntaxEditor {
	/// <summary>
	/// Represents a group of patterns that make tokens of one kind.
	/// </summary>
	public class LexicalPatternGroup : IKeyedLogicalTreeNode {
		private CaseSensitivity                        caseSensitivity = CaseSensitivity.Insensitive;
		private LexicalPatternGroupDeserializationData deserializationData;
		private LexicalPatternGroup                    endBracket;
		private HighlightingStyle                      highlightingStyle;
		private bool                                   isContentDivider;
		private bool                                   isWhitespace;
		private string                                 key;
		private LexicalScope                           lexicalScope;
		private LexicalState                           lexicalState;
		private string                                 lookAheadPattern;
		private Regex                                  lookAheadRegex;
		private string                                 lookBehindPattern;
		private Regex                                  lookBehindRegex;
		private ArrayList                              patterns        = new ArrayList();
		private LexicalPatternType                     patternType;
		private LexicalPatternGroup                    startBracket;
		private int                                    tokenID;
		private string                                 tokenKey;

		/// <summary>
		/// Initializes a new instance of the <see cref="LexicalPatternGroup" /> class.
		/// </summary>
		/// <param name="patternType">The type of the patterns.</param>
		/// <param name="tokenKey">The key of the tokens the group makes.</param>
		/// <param name="highlightingStyle">The style of the tokens, or <see langword="null" /> for the default style of the lexical state.</param>
		/// <param name="pattern">A first pattern, or <see langword="null" />.</param>
		/// <param name="lookAheadPattern">A regular expression that must match just after a token, or <see langword="null" />.</param>
		public LexicalPatternGroup(LexicalPatternType patternType, string tokenKey, HighlightingStyle highlightingStyle, string pattern, string lookAheadPattern) {
			this.patternType       = patternType;
			this.tokenKey          = tokenKey;
			this.highlightingStyle = highlightingStyle;
			this.lookAheadPattern  = lookAheadPattern;
			if (pattern != null)
				Add(new LexicalPattern(pattern));
		}

		/// <summary>
		/// Adds a pattern to the group.
		/// </summary>
		/// <param name="pattern">The pattern to add.</param>
		public void Add(LexicalPattern pattern) {
			patterns.Add(pattern);
		}

		internal LexicalPatternGroupDeserializationData GetDeserializationData() {
			return deserializationData;
		}

		internal void SetDeserializationData(LexicalPatternGroupDeserializationData data) {
			deserializationData = data;
		}

		/// <summary>
		/// Compiles the patterns: regex patterns with each macro's value put in place of <c>{MacroKey}</c>, and explicit
		/// patterns ordered longest first.
		/// </summary>
		/// <param name="macros">The macros of the language.</param>
		internal void Compile(LexicalMacroCollection macros) {
			RegexOptions options = (caseSensitivity == CaseSensitivity.Sensitive ? RegexOptions.None : RegexOptions.IgnoreCase);
			if (patternType == LexicalPatternType.Regex) {
				foreach (LexicalPattern pattern in patterns)
					pattern.Regex = new Regex(@"\G(?:" + ExpandMacros(pattern.Pattern, macros) + ")", options);
			}
			else {
				// A stable insertion sort, so patterns of equal length keep their order
				for (int i = 1; i < patterns.Count; i++) {
					object pattern = patterns[i];
					int j = i;
					for (; (j > 0) && (((LexicalPattern)patterns[j - 1]).Pattern.Length < ((LexicalPattern)pattern).Pattern.Length); j--)
						patterns[j] = patterns[j - 1];
					patterns[j] = pattern;
				}
			}
			if (lookBehindPattern != null)
				lookBehindRegex = new Regex(@"\G(?<=" + ExpandMacros(lookBehindPattern, macros) + ")", options);
			if (lookAheadPattern != null)
				lookAheadRegex = new Regex(@"\G(?:" + ExpandMacros(lookAheadPattern, macros) + ")", options);
		}

		/// <summary>
		/// Returns the length of the group's longest match at an offset, or 0 when it does not match there.
		/// </summary>
		/// <param name="text">The text being lexed.</param>
		/// <param name="offset">The offset where the match must start.</param>
		/// <param name="language">The language whose word characters bound explicit patterns.</param>
		/// <param name="matchedPattern">The pattern that matched, or <see langword="null" />.</param>
		internal int Match(string text, int offset, SyntaxLanguage language, out LexicalPattern matchedPattern) {
			matchedPattern = null;
			if ((lookBehindRegex != null) && (!lookBehindRegex.IsMatch(text, offset)))
				return 0;

			int matchLength = 0;
			foreach (LexicalPattern pattern in patterns) {
				int length = 0;
				if (patternType == LexicalPatternType.Regex)
					length = pattern.Regex.Match(text, offset).Length;
				else if (MatchesExplicit(text, offset, pattern.Pattern, language))
					length = pattern.Pattern.Length;

				// An empty match never counts, and the look-ahead pattern must match just after the token
				if ((length > matchLength) && ((lookAheadRegex == null) || (lookAheadRegex.IsMatch(text, offset + length)))) {
					matchLength    = length;
					matchedPattern = pattern;
				}
			}
			return matchLength;
		}

		/// <summary>
		/// Returns whether an explicit pattern is at an offset, not joined to a word character before or after it.
		/// </summary>
		private bool MatchesExplicit(string text, int offset, string pattern, SyntaxLanguage language) {
			int end = offset + pattern.Length;
			if ((pattern.Length == 0) || (end > text.Length))
				return false;
			if (String.Compare(text, offset, pattern, 0, pattern.Length, (caseSensitivity == CaseSensitivity.Sensitive ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase)) != 0)
				return false;
			if ((offset > 0) && language.IsWordCharacter(pattern[0]) && language.IsWordCharacter(text[offset - 1]))
				return false;
			return !((end < text.Length) && language.IsWordCharacter(pattern[pattern.Length - 1]) && language.IsWordCharacter(text[end]));
		}

		private static string ExpandMacros(string pattern, LexicalMacroCollection macros) {
			foreach (LexicalMacro macro in macros)
				pattern = pattern.Replace("{" + macro.Key + "}", macro.Pattern);
			return pattern;
		}

		/////////////////////////////////////////////////////////////////////////////////////////////////////////////////

		/// <summary>
		/// Gets or sets the case sensitivity of the patterns.
		/// </summary>
		public CaseSensitivity CaseSensitivity {
			get {
				return caseSensitivity;
			}
			set {
				caseSensitivity = value;
			}
		}

		/// <summary>
		/// Gets the number of patterns in the group.
		/// </summary>
		public int Count {
			get {
				return patterns.Count;
			}
		}

		/// <summary>
		/// Gets the pattern group that ends the bracket this group starts.
		/// </summary>
		public LexicalPatternGroup EndBracket {
			get {
				return endBracket;
			}
			internal set {
				endBracket = value;
			}
		}

		/// <summary>
		/// Gets the style of the tokens the group makes.
		/// </summary>
		public HighlightingStyle HighlightingStyle {
			get {
				return highlightingStyle;
			}
			internal set {
				highlightingStyle = value;
			}
		}

		/// <summary>
		/// Gets or sets whether the tokens are content dividers.
		/// </summary>
		public bool IsContentDivider {
			get {
				return isContentDivider;
			}
			set {
				isContentDivider = value;
			}
		}

		/// <summary>
		/// Gets or sets whether the tokens are whitespace.
		/// </summary>
		public bool IsWhitespace {
			get {
				return isWhitespace;
			}
			set {
				isWhitespace = value;
			}
		}

		/// <summary>
		/// Gets or sets the string identifying the group, or <see langword="null" />.
		/// </summary>
		public string Key {
			get {
				return key;
			}
			set {
				key = value;
			}
		}

		/// <summary>
		/// Gets the scope the group starts or ends, if any.
		/// </summary>
		public LexicalScope LexicalScope {
			get {
				return lexicalScope;
			}
			internal set {
				lexicalScope = value;
			}
		}

		/// <summary>
		/// Gets the lexical state the group belongs to.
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
		/// Gets the regular expression that must match just after a token, or <see langword="null" />.
		/// </summary>
		public string LookAheadPattern {
			get {
				return lookAheadPattern;
			}
		}

		/// <summary>
		/// Gets or sets the regular expression that must match just before a token, or <see langword="null" />.
		/// </summary>
		public string LookBehindPattern {
			get {
				return lookBehindPattern;
			}
			set {
				lookBehindPattern = value;
			}
		}

		/// <summary>
		/// Gets the type of the patterns.
		/// </summary>
		public LexicalPatternType PatternType {
			get {
				return patternType;
			}
		}

		/// <summary>
		/// Gets the pattern group that starts the bracket this group ends.
		/// </summary>
		public LexicalPatternGroup StartBracket {
			get {
				return startBracket;
			}
			internal set {
				startBracket = value;
			}
		}

		/// <summary>
		/// Gets the pattern at the specified index.
		/// </summary>
		public LexicalPattern this[int index] {
			get {
				return (LexicalPattern)patterns[index];
			}
		}

		/// <summary>
		/// Gets or sets the ID of the tokens the group makes.
		/// </summary>
		public int TokenID {
			get {
				return tokenID;
			}
			set {
				tokenID = value;
			}
		}

		/// <summary>
		/// Gets the key of the tokens the group makes.
		/// </summary>
		public string TokenKey {
			get {
				return tokenKey;
			}
		}
	}
}
