using System;

/// <summary>
/// Per-token data that a lexical parser reads when it builds tokens.
/// </summary>
internal interface ILexicalParseData {
	QuaneniaSoftware.SyntaxEditor.LexicalParseFlags Flags { get; set; }
	bool HasFlag(QuaneniaSoftware.SyntaxEditor.LexicalParseFlags flag);
	QuaneniaSoftware.SyntaxEditor.HighlightingStyle HighlightingStyle { get; }
	bool IsContentDivider { get; }
	bool IsWhitespace { get; }
	QuaneniaSoftware.SyntaxEditor.LexicalPattern LexicalPattern { get; }
	QuaneniaSoftware.SyntaxEditor.LexicalPatternGroup LexicalPatternGroup { get; }
	QuaneniaSoftware.SyntaxEditor.LexicalState LexicalState { get; }
	QuaneniaSoftware.SyntaxEditor.SyntaxLanguage Language { get; }
	QuaneniaSoftware.SyntaxEditor.Token ParentToken { get; }
	
	int TokenID { get; }
	string TokenKey { get; }
	
}

/// <summary>
/// PreParse and PostParse bracket the SetLexicalParseData calls. The token created for a range is
/// returned through the out parameter.
/// </summary>
internal interface ILexicalParser {
	void PostParse();
	void PreParse(int startOffset);
	bool SetLexicalParseData(int offset, int length, ILexicalParseData parseData, out QuaneniaSoftware.SyntaxEditor.Token token);
}

/// <summary>
/// The data of one token that <see cref="QuaneniaSoftware.SyntaxEditor.SyntaxRenderer" /> hands to a lexical parser:
/// that of the pattern group that matched, or, where none did, the lexical state's default token.
/// </summary>
internal class TokenInfo : ILexicalParseData {
	private QuaneniaSoftware.SyntaxEditor.LexicalParseFlags   flags;
	private QuaneniaSoftware.SyntaxEditor.SyntaxLanguage      language;
	private QuaneniaSoftware.SyntaxEditor.LexicalPattern      lexicalPattern;
	private QuaneniaSoftware.SyntaxEditor.LexicalPatternGroup lexicalPatternGroup;
	private QuaneniaSoftware.SyntaxEditor.LexicalState        lexicalState;
	private QuaneniaSoftware.SyntaxEditor.Token               parentToken;

	internal TokenInfo(QuaneniaSoftware.SyntaxEditor.LexicalPatternGroup lexicalPatternGroup, QuaneniaSoftware.SyntaxEditor.LexicalPattern lexicalPattern, QuaneniaSoftware.SyntaxEditor.LexicalState lexicalState,
		QuaneniaSoftware.SyntaxEditor.SyntaxLanguage language, QuaneniaSoftware.SyntaxEditor.Token parentToken, QuaneniaSoftware.SyntaxEditor.LexicalParseFlags flags) {
		this.lexicalPatternGroup = lexicalPatternGroup;
		this.lexicalPattern      = lexicalPattern;
		this.lexicalState        = lexicalState;
		this.language            = language;
		this.parentToken         = parentToken;
		this.flags               = flags;
	}

	public QuaneniaSoftware.SyntaxEditor.LexicalParseFlags Flags {
		get { return flags; }
		set { flags = value; }
	}

	public bool HasFlag(QuaneniaSoftware.SyntaxEditor.LexicalParseFlags flag) {
		return ((flags & flag) == flag);
	}

	public QuaneniaSoftware.SyntaxEditor.HighlightingStyle HighlightingStyle {
		get { return (lexicalPatternGroup != null ? lexicalPatternGroup.HighlightingStyle : lexicalState.DefaultHighlightingStyle); }
	}

	public bool IsContentDivider {
		get { return ((lexicalPatternGroup != null) && lexicalPatternGroup.IsContentDivider); }
	}

	public bool IsWhitespace {
		get { return ((lexicalPatternGroup != null) && lexicalPatternGroup.IsWhitespace); }
	}

	public QuaneniaSoftware.SyntaxEditor.LexicalPattern LexicalPattern {
		get { return lexicalPattern; }
	}

	public QuaneniaSoftware.SyntaxEditor.LexicalPatternGroup LexicalPatternGroup {
		get { return lexicalPatternGroup; }
	}

	public QuaneniaSoftware.SyntaxEditor.LexicalState LexicalState {
		get { return lexicalState; }
	}

	public QuaneniaSoftware.SyntaxEditor.SyntaxLanguage Language {
		get { return language; }
	}

	public QuaneniaSoftware.SyntaxEditor.Token ParentToken {
		get { return parentToken; }
	}

	public int TokenID {
		get { return (lexicalPatternGroup != null ? lexicalPatternGroup.TokenID : lexicalState.DefaultTokenID); }
	}

	public string TokenKey {
		get { return (lexicalPatternGroup != null ? lexicalPatternGroup.TokenKey : lexicalState.DefaultTokenKey); }
	}
}
