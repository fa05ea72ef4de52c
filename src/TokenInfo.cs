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
