/*
 * Checks outlining by plugging a semantic parser into the test language that starts a region at
 * each "{" token and ends one at each "}", then rendering a sample through CodeHighlighterEngine.
 * The parser keeps the Document passed to BeginParse and reads token text from it, so BeginParse
 * must run before any token is asked about. The test then walks the region tree left on that
 * document.
 */
using System.Collections.Generic;
using QuaneniaSoftware.CodeHighlighter;
using QuaneniaSoftware.SyntaxEditor;
using Xunit;

/// <summary>
/// A semantic parser that keeps the document from BeginParse and starts a region at each '{' token and ends it at '}'.
/// </summary>
public class BraceSemanticParser : SemanticParser {
	public Document Document;
	public int TokensAsked;

	public override void BeginParse(Document document) {
		Document = document;
	}

	public override OutliningNodeAction GetTokenOutliningAction(Token token, out string outliningKey) {
		TokensAsked++;
		outliningKey = "Brace";
		string text = Document.GetTokenText(token);
		if (text == "{")
			return OutliningNodeAction.Start;
		if (text == "}")
			return OutliningNodeAction.End;
		return OutliningNodeAction.NoChange;
	}
}

public class OutliningTests {
	[Fact]
	public void SemanticParserRegionsNestAndEndWithTheirBracesOrTheDocument() {
		SyntaxLanguage language = LanguageLoadingTests.LoadTestLanguage();
		BraceSemanticParser parser = new BraceSemanticParser();
		language.SemanticParser = parser;
		// The expected L3 region inside "<% ... %>" relies on the language reached through the
		// ScriptState transition using this parser too.
		language.LexicalStates["ScriptState"].LexicalStateTransitionLexicalState.Language.SemanticParser = parser;
		string code = "a { b { c } d }\ne { f <% { var } %> g";
		new CodeHighlighterEngine().GenerateHtmlInline("ch", code, language);

		// Asked about each token once, after BeginParse
		Assert.Equal(parser.Document.Tokens.Count, parser.TokensAsked);
		OutliningNode root = parser.Document.Outlining.RootNode;
		Assert.True(root.IsRoot);
		Assert.Equal(int.MaxValue, root.EndOffset);
		List<string> nodes = new List<string>();
		for (OutliningNode node = root.GetChildNodeAtOffset(0); node != null; node = node.GetChildNodeAtOffset(0))
			nodes.Add(string.Format("{0}-{1} L{2} {3}{4}", node.StartOffset, node.EndOffset, node.GetLevel(),
				node.ParseData.IndicatorVisible ? "visible" : "hidden", node.ParseData.IsLanguageTransition ? " transition" : ""));

		// Traced on the sample, the "{" at 2 closes at 14, giving 2-15, and the "{" at 18 has no
		// "}" outside the script, so it runs to the text's end.
		int script = code.IndexOf("<%") + 2;
		Assert.Equal(new[] {
			"2-15 L1 visible",
			"6-11 L2 visible",
			"18-" + code.Length + " L1 visible",
			script + "-" + code.IndexOf("%>") + " L2 hidden transition",
			(script + 1) + "-" + (code.IndexOf('}', script) + 1) + " L3 visible" }, nodes);
		Assert.Same(root, root.GetChildNodeAtOffset(0).ParentNode);
	}
}
