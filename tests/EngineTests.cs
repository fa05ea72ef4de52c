/*
 * Checks the HTML that CodeHighlighterEngine.GenerateHtmlInline builds from code in the test
 * language loaded by LanguageLoadingTests.LoadTestLanguage. Expected span openings come from CssOf
 * over the same HighlightingStyle objects the engine uses, so the tests compare against each
 * style's own CSS rather than fixed strings. One test strips the markup to check the text survives
 * whole, one counts line-number margins, and one walks the outlining images and the balance of
 * span tags.
 */
using System.Drawing;
using System.Text.RegularExpressions;
using System.Web;
using QuaneniaSoftware.CodeHighlighter;
using QuaneniaSoftware.SyntaxEditor;
using Xunit;

public class EngineTests {
	/// <summary>
	/// Builds the opening span tag expected for a token of the given style; parent-language tokens
	/// here pass Color.Empty, child-language tokens pass the child language's BackColor.
	/// </summary>
	private static string CssOf(HighlightingStyle style, Color baseColor) {
		return "<span style=\"" + style.ToCssString(baseColor) + "\">";
	}

	[Fact]
	public void GenerateHtmlInlineHighlightsEveryCharacterOnce() {
		SyntaxLanguage language = LanguageLoadingTests.LoadTestLanguage();
		string code = "class A {\r\n\tif (a < b && c) return \"x\";\r\n\t/* note */\r\n} <? echo ?>";
		CodeHighlighterEngine engine = new CodeHighlighterEngine();
		engine.SpacesInTabs = 2;

		string html = engine.GenerateHtmlInline("ch", code, language);

		// Every character of the code appears once, HTML-encoded, with tabs as spaces and line feeds as <br>
		string text = HttpUtility.HtmlDecode(Regex.Replace(html.Replace("<br>", "\n"), "<[^>]*>", ""));
		// With SpacesInTabs at 2, each tab is expected as two spaces and carriage returns
		// disappear; Trim drops whitespace around the decoded text.
		Assert.Equal(code.Replace("\r", "").Replace("\t", "  "), text.Trim());
		Assert.Contains("a &lt; b &amp;&amp; c", html);
		// Each token's style gives its colour and font; child-language tokens get the child language's back colour
		Assert.Contains(CssOf(language.HighlightingStyles["KeywordStyle"], Color.Empty) + "class</span>", html);
		Assert.Contains(CssOf(language.HighlightingStyles["StringStyle"], Color.Empty) + "&quot;x&quot;</span>", html);
		Assert.Contains(CssOf(language.HighlightingStyles["CommentStyle"], Color.Empty) + "/* note */</span>", html);
		// The child language is reached through FileScriptState's transition state, the same path
		// the loading test uses for the language loaded from a separate file.
		SyntaxLanguage child = language.LexicalStates["FileScriptState"].LexicalStateTransitionLexicalState.Language;
		Assert.Contains(CssOf(child.HighlightingStyles[0], child.BackColor) + " echo </span>", html);
		Assert.Contains("background", child.HighlightingStyles[0].ToCssString(child.BackColor));
		// The closing ?> goes back to the parent language's TagStyle and is followed by one more
		// closing span and a CRLF at the end of the output.
		Assert.EndsWith(CssOf(language.HighlightingStyles["TagStyle"], Color.Empty) + "?&gt;</span></span>\r\n", html);
	}

	[Fact]
	public void LineNumberMarginPadsEveryLineNumberInItsColour() {
		CodeHighlighterEngine engine = new CodeHighlighterEngine();
		engine.LineNumberMarginVisible = true;
		engine.LineNumberMarginPaddingCharacter = '0';
		engine.LineNumberMarginForeColor = Color.Red;

		// Ten lines need two digits, so with '0' as the padding character lines one to nine are
		// expected as 01 to 09 and line ten as 10.
		string html = engine.GenerateHtmlInline("ch", "a\nb\nc\nd\ne\nf\ng\nh\ni\nreturn j", LanguageLoadingTests.LoadTestLanguage());

		// The margin's CSS is built from a style with a red fore colour and no back colour,
		// matching LineNumberMarginForeColor.
		string margin = CssOf(new HighlightingStyle("margin", null, Color.Red, Color.Empty, false, false, false), Color.Empty);
		// The group captures the text of each margin span, which must be followed by a closing tag
		// and one space.
		MatchCollection numbers = Regex.Matches(html, Regex.Escape(margin) + "([^<]*)</span> ");
		Assert.Equal(10, numbers.Count);
		for (int i = 0; i < 10; i++)
			Assert.Equal((i + 1).ToString("00"), numbers[i].Groups[1].Value);
		// A margin inside a token closes the token's span and opens it again after the number
		Assert.Contains("i<br></span>" + margin + "10</span> " + CssOf(LanguageLoadingTests.LoadTestLanguage().HighlightingStyles[0], Color.Empty) + "</span>", html);
	}

	[Fact]
	public void OutliningGivesEachLineItsMarginAndEachRegionSiblingSpans() {
		SyntaxLanguage language = LanguageLoadingTests.LoadTestLanguage();
		language.SemanticParser = new BraceSemanticParser();
		CodeHighlighterEngine engine = new CodeHighlighterEngine();
		engine.OutliningEnabled = true;
		engine.OutliningImagesPath = "/img/";

		// Two nested brace pairs over six lines: the outer pair runs from line one to line five,
		// the inner one from line two to line four, and line six lies outside both.
		string html = engine.GenerateHtmlInline("ch", "a {\n  b {\n    c\n  }\n}\nd", language);

		// One outlining image is expected per line, in line order, named by the group.
		MatchCollection images = Regex.Matches(html, "<img src=\"/img/(\\w+)\\.gif\"");
		Assert.Equal(new[] { "Start_Collapsible", "Start_Collapsible_Child", "ContinueChildLine", "CollapsibleChildLines", "CollapsibleParentLines", "None" },
			new[] { images[0].Groups[1].Value, images[1].Groups[1].Value, images[2].Groups[1].Value, images[3].Groups[1].Value, images[4].Groups[1].Value, images[5].Groups[1].Value });
		Assert.Equal(6, images.Count);
		Assert.Contains("onclick=\"__QuaneniaCodeHighlighter_toggleOutlining('olNchS2E21', this, '/img/Start_Collapsible.gif', '/img/Start_NonCollapsible.gif');\"", html);
		Assert.Contains("onclick=\"__QuaneniaCodeHighlighter_toggleOutlining('olNchS8E19', this, '/img/Start_Collapsible_Child.gif', '/img/Start_NonCollapsible_Child.gif');\"", html);
		// The outer region's collapsed form is a hidden span, followed by the expanded span whose
		// id is the same with an 'e' added.
		Assert.Contains("<span id=\"olNchS2E21\" style=\"display:none;\"><script>__QuaneniaCodeHighlighter_outliningInvisible(1);</script><span class=\"cHlOlSrc\"></span></span><span id=\"olNchS2E21e\">", html);
		// Equal counts of opening and closing span tags show that tokens and regions nest without
		// leaving a span open.
		Assert.Equal(Regex.Matches(html, "<span").Count, Regex.Matches(html, "</span>").Count);
		Assert.Matches("\\}</span></span><span[^>]*><br>", html);
	}
}
