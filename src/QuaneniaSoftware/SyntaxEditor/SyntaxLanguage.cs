using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Xml;
using QuaneniaSoftware.ComponentModel;

namespace QuaneniaSoftware.SyntaxEditor {
	/// <summary>
	/// Represents a language: its styles, lexical states, pattern groups and triggers.
	/// </summary>
	public class SyntaxLanguage : LogicalTreeNodeBase, IKeyedLogicalTreeNode {
		private Color                             backColor = Color.Empty;
		private LexicalState                      defaultLexicalState;
		private SyntaxLanguageDeserializationData deserializationData;
		private string                            exampleText;
		private HighlightingStyleCollection       highlightingStyles;
		private bool                              isUpdating;
		private string                            key;
		private LexicalMacroCollection            lexicalMacros;
		private Type                              lexicalStateIDType;
		private LexicalStateCollection            lexicalStates;
		private SyntaxLanguagePropertyCollection  properties;
		private bool                              secure;
		private SemanticParser                    semanticParser = new SemanticParser();
		private Type                              tokenIDType;
		private TriggerCollection                 triggers;
		private CharClass                         wordContainsAdditionalCharacters;
		private CharClass                         wordStandaloneCharacters;

		/// <summary>
		/// Initializes a new instance of the <see cref="SyntaxLanguage" /> class.
		/// </summary>
		/// <param name="key">A unique string identifying the object.</param>
		/// <param name="secure">Whether the language is secure.</param>
		public SyntaxLanguage(string key, bool secure) {
			this.key           = key;
			this.secure        = secure;
			highlightingStyles = new HighlightingStyleCollection(this);
			lexicalMacros      = new LexicalMacroCollection(this);
			lexicalStates      = new LexicalStateCollection(this);
			properties         = new SyntaxLanguagePropertyCollection(this);
			triggers           = new TriggerCollection(this);
		}

		internal SyntaxLanguageDeserializationData GetDeserializationData() {
			return deserializationData;
		}

		internal void SetDeserializationData(SyntaxLanguageDeserializationData data) {
			deserializationData = data;
		}

		/// <summary>
		/// Loads the first language of a language definition file.
		/// </summary>
		/// <param name="path">The path of the language definition file.</param>
		/// <param name="reserved">Not used; callers pass 0.</param>
		/// <returns>The first <see cref="SyntaxLanguage" /> of the file.</returns>
		public static SyntaxLanguage LoadFromXml(string path, int reserved) {
			using (StreamReader stream = new StreamReader(path)) {
				XmlTextReader reader = new XmlTextReader(stream);
				return new SyntaxLanguageXmlSerializer().LoadLanguages(reader, path)[0];
			}
		}

		/// <summary>
		/// Turns the keys the loader stored into the objects they name.
		/// </summary>
		/// <param name="languages">The languages read from the same file, which child language keys name.</param>
		internal void Initialize(SyntaxLanguageCollection languages) {
			// Each pattern group, with the lexical state whose default style it falls back on
			ArrayList groups = new ArrayList();
			ArrayList groupStates = new ArrayList();

			foreach (LexicalState lexicalState in lexicalStates) {
				LexicalStateDeserializationData data = lexicalState.GetDeserializationData();
				lexicalState.DefaultHighlightingStyle = (data.StyleKey != null ? GetHighlightingStyle(data.StyleKey) : highlightingStyles[0]);
				foreach (string childStateKey in data.ChildStateKeys)
					lexicalState.ChildLexicalStates.Add(GetLexicalState(childStateKey));
				if (data.ChildLanguageReference != null)
					lexicalState.LexicalStateTransitionLexicalState = GetChildLanguage(languages, data.ChildLanguageReference, data.ChildLanguageBackColor).DefaultLexicalState;

				foreach (LexicalPatternGroup group in lexicalState.LexicalPatternGroups) {
					groups.Add(group);
					groupStates.Add(lexicalState);
				}
				foreach (LexicalScope lexicalScope in lexicalState.LexicalScopes) {
					groups.Add(lexicalScope.StartLexicalPatternGroup);
					groupStates.Add(lexicalState);
					if (lexicalScope.EndLexicalPatternGroup != null) {
						groups.Add(lexicalScope.EndLexicalPatternGroup);
						groupStates.Add(lexicalState);
					}

					// A scope state transition enters the named state, or the child language's default state, after the scope ends
					LexicalScopeDeserializationData scopeData = lexicalScope.GetDeserializationData();
					if (scopeData.StateKey != null) {
						LexicalState childLexicalState;
						if (scopeData.ChildLanguageReference != null)
							childLexicalState = GetChildLanguage(languages, scopeData.ChildLanguageReference, scopeData.ChildLanguageBackColor).DefaultLexicalState;
						else
							childLexicalState = GetLexicalState(scopeData.StateKey);
						LexicalScope childLexicalScope = new LexicalScope();
						childLexicalScope.LexicalState = lexicalState;
						childLexicalScope.EndLexicalPatternGroup = scopeData.TransitionPatternGroup;
						lexicalScope.LexicalStateTransition = new LexicalStateTransition(childLexicalState, childLexicalScope);
						groups.Add(scopeData.TransitionPatternGroup);
						groupStates.Add(lexicalState);
					}
				}
			}

			for (int i = 0; i < groups.Count; i++) {
				LexicalPatternGroup group = (LexicalPatternGroup)groups[i];
				LexicalPatternGroupDeserializationData data = group.GetDeserializationData();
				if (group.LexicalState == null)
					group.LexicalState = (LexicalState)groupStates[i];
				group.HighlightingStyle = (data.StyleKey != null ? GetHighlightingStyle(data.StyleKey) : group.LexicalState.DefaultHighlightingStyle);
				if (data.StartBracketKey != null)
					group.StartBracket = GetPatternGroup(groups, data.StartBracketKey);
				if (data.EndBracketKey != null)
					group.EndBracket = GetPatternGroup(groups, data.EndBracketKey);
				group.Compile(lexicalMacros);
			}

			foreach (Trigger trigger in triggers) {
				foreach (string validStateKey in trigger.GetDeserializationData().ValidStateKeys)
					trigger.ValidLexicalStates.Add(GetLexicalState(validStateKey));
			}
		}

		/// <summary>
		/// Returns the child language a state or scope refers to: a key wrapped in the loader's two delimiters names a
		/// language of the same file; anything else is a file name beside this language's file.
		/// </summary>
		private SyntaxLanguage GetChildLanguage(SyntaxLanguageCollection languages, string reference, Color childBackColor) {
			SyntaxLanguage language;
			string open = StringDecoder.DecodeString("ᓤ");
			string close = StringDecoder.DecodeString("ᓦ");
			if ((reference.Length >= open.Length + close.Length) && reference.StartsWith(open) && reference.EndsWith(close)) {
				string childKey = reference.Substring(open.Length, reference.Length - open.Length - close.Length);
				language = languages[childKey];
				if (language == null)
					throw NewUnresolvedKeyException("language", childKey);
			}
			else
				language = LoadFromXml(deserializationData.FolderPath + reference, 0);
			if (childBackColor != Color.Empty)
				language.BackColor = childBackColor;
			return language;
		}

		private HighlightingStyle GetHighlightingStyle(string styleKey) {
			HighlightingStyle style = highlightingStyles[styleKey];
			if (style == null)
				throw NewUnresolvedKeyException("style", styleKey);
			return style;
		}

		private LexicalState GetLexicalState(string lexicalStateKey) {
			LexicalState lexicalState = lexicalStates[lexicalStateKey];
			if (lexicalState == null)
				throw NewUnresolvedKeyException("lexical state", lexicalStateKey);
			return lexicalState;
		}

		private LexicalPatternGroup GetPatternGroup(ArrayList groups, string groupKey) {
			foreach (LexicalPatternGroup group in groups) {
				if (group.Key == groupKey)
					return group;
			}
			throw NewUnresolvedKeyException("pattern group", groupKey);
		}

		private InvalidLanguageDefinitionException NewUnresolvedKeyException(string kind, string missingKey) {
			return new InvalidLanguageDefinitionException(String.Format("The language '{0}' refers to the {1} '{2}', which it does not define.", key, kind, missingKey));
		}

		/// <summary>
		/// Returns whether a character belongs to words: letters, digits and '_', plus
		/// <see cref="WordContainsAdditionalCharacters" />, less <see cref="WordStandaloneCharacters" />.
		/// </summary>
		internal bool IsWordCharacter(char ch) {
			if ((wordStandaloneCharacters != null) && (wordStandaloneCharacters.Contains(ch)))
				return false;
			return (char.IsLetterOrDigit(ch) || (ch == '_') || ((wordContainsAdditionalCharacters != null) && (wordContainsAdditionalCharacters.Contains(ch))));
		}

		/// <summary>
		/// Returns whether <see cref="WordContainsAdditionalCharacters" /> should be persisted.
		/// </summary>
		public bool ShouldSerializeWordContainsAdditionalCharacters() {
			return (wordContainsAdditionalCharacters != null);
		}

		/// <summary>
		/// Returns whether <see cref="WordStandaloneCharacters" /> should be persisted.
		/// </summary>
		public bool ShouldSerializeWordStandaloneCharacters() {
			return (wordStandaloneCharacters != null);
		}

		/////////////////////////////////////////////////////////////////////////////////////////////////////////////////

		/// <summary>
		/// Gets or sets the back color of the language's text where it is a child language.
		/// </summary>
		public Color BackColor {
			get {
				return backColor;
			}
			set {
				backColor = value;
			}
		}

		/// <summary>
		/// Gets or sets the lexical state where lexing starts.
		/// </summary>
		public LexicalState DefaultLexicalState {
			get {
				return defaultLexicalState;
			}
			set {
				defaultLexicalState = value;
			}
		}

		/// <summary>
		/// Gets or sets example text of the language.
		/// </summary>
		public string ExampleText {
			get {
				return exampleText;
			}
			set {
				exampleText = value;
			}
		}

		/// <summary>
		/// Gets the highlighting styles of the language; index 0 is the default style.
		/// </summary>
		public HighlightingStyleCollection HighlightingStyles {
			get {
				return highlightingStyles;
			}
		}

		/// <summary>
		/// Gets or sets whether the language is being updated.
		/// </summary>
		public bool IsUpdating {
			get {
				return isUpdating;
			}
			set {
				isUpdating = value;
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
		/// Gets the macros that regex patterns use.
		/// </summary>
		public LexicalMacroCollection LexicalMacros {
			get {
				return lexicalMacros;
			}
		}

		/// <summary>
		/// Gets or sets the type whose constants give lexical state IDs.
		/// </summary>
		public Type LexicalStateIDType {
			get {
				return lexicalStateIDType;
			}
			set {
				lexicalStateIDType = value;
			}
		}

		/// <summary>
		/// Gets the lexical states of the language.
		/// </summary>
		public LexicalStateCollection LexicalStates {
			get {
				return lexicalStates;
			}
		}

		/// <summary>
		/// Gets the properties of the language.
		/// </summary>
		public SyntaxLanguagePropertyCollection Properties {
			get {
				return properties;
			}
		}

		/// <summary>
		/// Gets whether the language is secure.
		/// </summary>
		public bool Secure {
			get {
				return secure;
			}
		}

		/// <summary>
		/// Gets or sets the parser that finds the outlining regions of the language's tokens.
		/// </summary>
		public SemanticParser SemanticParser {
			get {
				return semanticParser;
			}
			set {
				semanticParser = value;
			}
		}

		/// <summary>
		/// Gets or sets the type whose constants give token IDs.
		/// </summary>
		public Type TokenIDType {
			get {
				return tokenIDType;
			}
			set {
				tokenIDType = value;
			}
		}

		/// <summary>
		/// Gets the triggers of the language.
		/// </summary>
		public TriggerCollection Triggers {
			get {
				return triggers;
			}
		}

		/// <summary>
		/// Gets or sets the characters, besides letters, digits and '_', that words contain.
		/// </summary>
		public CharClass WordContainsAdditionalCharacters {
			get {
				return wordContainsAdditionalCharacters;
			}
			set {
				wordContainsAdditionalCharacters = value;
			}
		}

		/// <summary>
		/// Gets or sets the characters that never belong to a word.
		/// </summary>
		public CharClass WordStandaloneCharacters {
			get {
				return wordStandaloneCharacters;
			}
			set {
				wordStandaloneCharacters = value;
			}
		}
	}
}
