/*
 * Declares the per-token data a lexical parser receives and the parser's calls, with TokenInfo as
 * the shown implementation of that data; TokenInfo only stores its constructor arguments and
 * derives the style, token ID, key and divider and whitespace tests from them.
 */
using System;
using QuaneniaSoftware.SyntaxEditor;

internal interface ILexicalParseData {
	LexicalParseFlags Flags { get; set; }
	bool HasFlag(LexicalParseFlags flag);
	HighlightingStyle HighlightingStyle { get; }
	bool IsContentDivider { get; }
	bool IsWhitespace { get; }
	LexicalPattern LexicalPattern { get; }
	LexicalPatternGroup LexicalPatternGroup { get; }
	LexicalState LexicalState { get; }
	SyntaxLanguage Language { get; }
	Token ParentToken { get; }
	
	int TokenID { get; }
	string TokenKey { get; }
	
}

internal interface ILexicalParser {
	void PostParse();
	void PreParse(int startOffset);
	/// <summary>
	/// The token for the span is returned through the out parameter alongside the bool result.
	/// </summary>
	bool SetLexicalParseData(int offset, int length, ILexicalParseData parseData, out Token token);
}

/// <summary>
/// The data of one token that <see cref="SyntaxRenderer" /> hands to a lexical parser:
/// that of the pattern group that matched, or, where none did, the lexical state's default token.
/// </summary>
internal class TokenInfo : ILexicalParseData {
	/// <summary>
	/// The only value writable after construction, through the Flags setter.
	/// </summary>
	private LexicalParseFlags   flags;
	private SyntaxLanguage      language;
	private LexicalPattern      lexicalPattern;
	private LexicalPatternGroup lexicalPatternGroup;
	private LexicalState        lexicalState;
	private Token               parentToken;

	internal TokenInfo(LexicalPatternGroup lexicalPatternGroup, LexicalPattern lexicalPattern, LexicalState lexicalState,
		SyntaxLanguage language, Token parentToken, LexicalParseFlags flags) {
		this.lexicalPatternGroup = lexicalPatternGroup;
		this.lexicalPattern      = lexicalPattern;
		this.lexicalState        = lexicalState;
		this.language            = language;
		this.parentToken         = parentToken;
		this.flags               = flags;
	}

	public LexicalParseFlags Flags {
		get { return flags; }
		set { flags = value; }
	}

	public bool HasFlag(LexicalParseFlags flag) {
		// True only when every bit of flag is set; e.g. passing ContentDividerMask with only
		// ContentDividerBefore set gives false, and passing None always gives true.
		return ((flags & flag) == flag);
	}

	public HighlightingStyle HighlightingStyle {
		// With no pattern group, lexicalState must be non-null or this throws
		// NullReferenceException; the same holds for TokenID and TokenKey.
		get { return (lexicalPatternGroup != null ? lexicalPatternGroup.HighlightingStyle : lexicalState.DefaultHighlightingStyle); }
	}

	public bool IsContentDivider {
		// Unlike the style, ID and key, these tests have no state fallback: with no pattern group
		// they are false.
		get { return ((lexicalPatternGroup != null) && lexicalPatternGroup.IsContentDivider); }
	}

	public bool IsWhitespace {
		get { return ((lexicalPatternGroup != null) && lexicalPatternGroup.IsWhitespace); }
	}

	public LexicalPattern LexicalPattern {
		get { return lexicalPattern; }
	}

	public LexicalPatternGroup LexicalPatternGroup {
		get { return lexicalPatternGroup; }
	}

	public LexicalState LexicalState {
		get { return lexicalState; }
	}

	public SyntaxLanguage Language {
		get { return language; }
	}

	public Token ParentToken {
		get { return parentToken; }
	}

	public int TokenID {
		get { return (lexicalPatternGroup != null ? lexicalPatternGroup.TokenID : lexicalState.DefaultTokenID); }
	}

	public string TokenKey {
		get { return (lexicalPatternGroup != null ? lexicalPatternGroup.TokenKey : lexicalState.DefaultTokenKey); }
	}
}
