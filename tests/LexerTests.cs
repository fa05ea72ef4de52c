/*
 * Lexes short samples of the test language through a Document and compares each token's key and
 * text with the expected sequence. Lex applies the language, sets the text and then calls
 * Tokens.Update, which runs SyntaxRenderer.ProcessParse over the whole text with the
 * TokenCollection as parser. The tests check that tokens cover the text without gaps and carry the
 * right styles, states, languages and scope flags, and that patterns keep to their word, case and
 * context rules.
 */
using System.Collections.Generic;
using QuaneniaSoftware.SyntaxEditor;
using Xunit;

public class LexerTests {
	/// <summary>
	/// Update is called last because it lexes the text and language the document holds at that
	/// moment and records the document's version.
	/// </summary>
	internal static Document Lex(SyntaxLanguage language, string code) {
		Document document = new Document();
		document.ApplyLanguage(language);
		document.Text = code;
		document.Tokens.Update();
		return document;
	}

	/// <summary>
	/// Writing each token as "Key:text" lets a whole token sequence be compared as one list.
	/// </summary>
	private static List<string> KeysAndTexts(Document document) {
		List<string> result = new List<string>();
		foreach (Token token in document.Tokens)
			result.Add(token.Key + ":" + document.GetTokenText(token));
		return result;
	}

	private static Token Find(Document document, string key) {
		foreach (Token token in document.Tokens)
			if (token.Key == key)
				return token;
		return null;
	}

	[Fact]
	public void DocumentTokensCoverTheCodeWithTheRightKeysStylesAndLanguages() {
		SyntaxLanguage language = LanguageLoadingTests.LoadTestLanguage();
		string code = "if (x) return 42;\n/* a\n b */ \"s t\" <% var %> <raw>a b</raw> z";
		Document document = Lex(language, code);

		Assert.Equal(new[] {
			"KeywordToken:if", "DefaultToken: (", "IdentifierToken:x", "DefaultToken:) ", "KeywordToken:return", "DefaultToken: ",
			"NumberToken:42", "DefaultToken:;\n", "CommentStartToken:/*", "CommentDefaultToken: a\n b ", "CommentEndToken:*/",
			"DefaultToken: ", "StringStartToken:\"", "StringDefaultToken:s t", "StringEndToken:\"", "DefaultToken: ",
			"ScriptStartToken:<%", "DefaultToken: ", "ScriptKeywordToken:var", "DefaultToken: ", "ScriptEndToken:%>", "DefaultToken: ",
			"TagStartToken:<raw", "TagEndToken:>", "RawToken:a b", "RawEndToken:</raw>", "DefaultToken: ", "IdentifierToken:z" }, KeysAndTexts(document));
		// Each token must start where the previous one ended and the last must end at the code
		// length, so no character is skipped or lexed twice.
		int offset = 0;
		foreach (Token token in document.Tokens) {
			Assert.Equal(offset, token.StartOffset);
			offset = token.EndOffset;
		}
		Assert.Equal(code.Length, offset);

		Assert.Same(language.HighlightingStyles["KeywordStyle"], Find(document, "KeywordToken").HighlightingStyle);
		Assert.Same(language.HighlightingStyles["NumberStyle"], Find(document, "NumberToken").HighlightingStyle);
		Assert.Same(language.HighlightingStyles["CommentStyle"], Find(document, "CommentDefaultToken").HighlightingStyle);
		// RawToken uses StringStyle while its lexical state is RawState.
		Assert.Same(language.HighlightingStyles["StringStyle"], Find(document, "RawToken").HighlightingStyle);
		Assert.Same(language.LexicalStates["RawState"], Find(document, "RawToken").LexicalState);
		Token scriptKeyword = Find(document, "ScriptKeywordToken");
		Assert.Equal("Script", scriptKeyword.Language.Key);
		Assert.Same(scriptKeyword.Language.HighlightingStyles["ScriptKeywordStyle"], scriptKeyword.HighlightingStyle);
		// ScriptEndToken belongs to the parent language because ProcessParse emits a scope's end
		// token with the frame's EndLanguage and EndState.
		Assert.Same(language, Find(document, "ScriptEndToken").Language);
		Assert.Same(language.HighlightingStyles["TagStyle"], Find(document, "ScriptEndToken").HighlightingStyle);

		// Scope and language flags
		Assert.Equal(LexicalParseFlags.ScopeStart, Find(document, "CommentStartToken").Flags);
		Assert.Equal(LexicalParseFlags.ScopeEnd, Find(document, "RawEndToken").Flags);
		// Token 17 is the DefaultToken just after "<%", the first token in the script language, so
		// ProcessParse marks it LanguageStart.
		Assert.Equal(LexicalParseFlags.LanguageStart, document.Tokens[17].Flags);
		// Its scope ends and the frame's language differs from its EndLanguage, so both flags are
		// set.
		Assert.Equal(LexicalParseFlags.ScopeEnd | LexicalParseFlags.LanguageEnd, Find(document, "ScriptEndToken").Flags);
	}

	[Fact]
	public void ExplicitPatternsKeepToWholeWordsAndTheirCaseSensitivity() {
		Document document = Lex(LanguageLoadingTests.LoadTestLanguage(), "ifx If NULL");
		// "ifx" stays one identifier because "if" must match a whole word; "If" differs in case
		// and stays an identifier, while "NULL" matches the constant group.
		Assert.Equal(new[] { "IdentifierToken:ifx", "DefaultToken: ", "IdentifierToken:If", "DefaultToken: ", "ConstantToken:NULL" }, KeysAndTexts(document));
	}

	[Fact]
	public void LookBehindAndLookAheadPatternsMustMatchAroundTheToken() {
		Document document = Lex(LanguageLoadingTests.LoadTestLanguage(), "a.b c(d");
		// "b" follows a dot and becomes MemberToken, "c" comes before "(" and becomes CallToken,
		// while "a" and "d" lack that context and stay identifiers.
		Assert.Equal(new[] { "IdentifierToken:a", "DefaultToken:.", "MemberToken:b", "DefaultToken: ", "CallToken:c", "DefaultToken:(", "IdentifierToken:d" }, KeysAndTexts(document));
	}

	[Fact]
	public void StateWithoutEndGroupIsLeftWhenItsGroupsStopMatching() {
		Document document = Lex(LanguageLoadingTests.LoadTestLanguage(), "#region x");
		Assert.Equal(new[] { "DirectiveStartToken:#", "DirectiveToken:region", "DefaultToken: ", "IdentifierToken:x" }, KeysAndTexts(document));
		// When no group matches at the space, ProcessParse leaves the directive state, whose scope
		// has no end group, before lexing the space, so the space's default token belongs to
		// DefaultState.
		Assert.Equal("DefaultState", document.Tokens[2].LexicalState.Key);
	}
}
