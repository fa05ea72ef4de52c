/*
 * Loads Data/Test.xml and checks that SyntaxLanguage.LoadFromXml links each key in the definition
 * to the object it names: styles, states, pattern groups, brackets, triggers, transitions and
 * child languages. LoadTestLanguage is shared with EngineTests and LexerTests. Broken definitions
 * go straight to SyntaxLanguageXmlSerializer as strings, and the export and import of style
 * settings is checked between two loaded languages.
 */
using System;
using System.Drawing;
using System.IO;
using System.Xml;
using QuaneniaSoftware.SyntaxEditor;
using Xunit;

public class LanguageLoadingTests {
	/// <summary>
	/// Data files are looked up under the application base directory, so they have to sit in a Data
	/// folder beside the test assembly.
	/// </summary>
	internal static string DataPath(string fileName) {
		return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", fileName);
	}

	internal static SyntaxLanguage LoadTestLanguage() {
		return SyntaxLanguage.LoadFromXml(DataPath("Test.xml"), 0);
	}

	/// <summary>
	/// Returns the first group of the state with a matching TokenKey, or null when none matches.
	/// </summary>
	private static LexicalPatternGroup Group(LexicalState state, string tokenKey) {
		foreach (LexicalPatternGroup group in state.LexicalPatternGroups)
			if (group.TokenKey == tokenKey)
				return group;
		return null;
	}

	[Fact]
	public void LoadFromXmlResolvesEveryKeyOfTheDefinition() {
		SyntaxLanguage language = LoadTestLanguage();
		LexicalState defaultState = language.DefaultLexicalState;
		LexicalState stringState = language.LexicalStates["StringState"];

		Assert.Equal("Test", language.Key);
		Assert.Same(language.LexicalStates["DefaultState"], defaultState);
		// States' and groups' styles, with their fallbacks
		Assert.Same(language.HighlightingStyles[0], defaultState.DefaultHighlightingStyle);
		Assert.Same(language.HighlightingStyles["StringStyle"], stringState.DefaultHighlightingStyle);
		Assert.Same(language.HighlightingStyles["KeywordStyle"], Group(defaultState, "KeywordToken").HighlightingStyle);
		// A group with no style of its own is expected to share its state's default style, and a
		// scope's start group the style of the state it enters.
		Assert.Same(defaultState.DefaultHighlightingStyle, Group(defaultState, "IdentifierToken").HighlightingStyle);
		Assert.Same(stringState.DefaultHighlightingStyle, stringState.LexicalScopes[0].StartLexicalPatternGroup.HighlightingStyle);
		Assert.True(language.HighlightingStyles["CommentStyle"].Italic);
		// Pattern elements and the example text read up to their own end tags, whatever follows them
		Assert.Equal(4, Group(defaultState, "KeywordToken").Count);
		Assert.Equal("if (a) { }", language.ExampleText);
		// Child states, brackets and trigger states
		Assert.Equal(6, defaultState.ChildLexicalStates.Count);
		Assert.Equal(0, defaultState.ChildLexicalStates.IndexOf(stringState));
		// Brackets are linked both ways: the open brace names its end bracket and the close brace
		// its start bracket.
		LexicalPatternGroup openBrace = Group(defaultState, "OpenBraceToken");
		LexicalPatternGroup closeBrace = Group(defaultState, "CloseBraceToken");
		Assert.Same(closeBrace, openBrace.EndBracket);
		Assert.Same(openBrace, closeBrace.StartBracket);
		// Each trigger is expected to have DefaultState at index 0 of its valid states.
		foreach (Trigger trigger in language.Triggers)
			Assert.Equal(0, trigger.ValidLexicalStates.IndexOf(defaultState));
		// The scope state transition
		LexicalStateTransition transition = language.LexicalStates["TagState"].LexicalScopes[0].LexicalStateTransition;
		Assert.Same(language.LexicalStates["RawState"], transition.ChildLexicalState);
		// When TagState's scope ends, SyntaxRenderer.ProcessParse goes on in RawState until this
		// RawEndToken group matches.
		Assert.Equal("RawEndToken", transition.ChildLexicalScope.EndLexicalPatternGroup.TokenKey);
		// Child languages by key in the same file and by file name beside it, with their back colours
		SyntaxLanguage script = language.LexicalStates["ScriptState"].LexicalStateTransitionLexicalState.Language;
		Assert.Equal("Script", script.Key);
		SyntaxLanguage fileChild = language.LexicalStates["FileScriptState"].LexicalStateTransitionLexicalState.Language;
		Assert.Equal("FileChild", fileChild.Key);
		// Colours are compared through ToArgb because Color equality also compares names, and a
		// colour read from the file and one from FromHtml may differ in name alone.
		Assert.Equal(ColorTranslator.FromHtml("#E0E0FF").ToArgb(), fileChild.BackColor.ToArgb());
		// The macro is put in place in the regex pattern
		Assert.Equal("42", Group(defaultState, "NumberToken")[0].Regex.Match("x42", 1).Value);
	}

	[Theory]
	[InlineData("<Styles><States /></Styles>", "'Styles' may not be parent to a 'States'")]
	[InlineData("<States><State Key='DefaultState' Style='MissingStyle' /></States>", "MissingStyle")]
	[InlineData("<States><State Key='DefaultState'><ChildStates><ChildState Key='MissingState' /></ChildStates></State></States>", "MissingState")]
	[InlineData("<States><State Key='DefaultState'><PatternGroups><ExplicitPatternGroup TokenKey='A' PatternValue='a' EndBracket='MissingGroup' /></PatternGroups></State></States>", "MissingGroup")]
	[InlineData("<States><State Key='DefaultState' /><State Key='S' Language='MissingLanguage'><Scopes><Scope><ExplicitPatternGroup Type='StartScope' TokenKey='A' PatternValue='a' /></Scope></Scopes></State></States>", "MissingLanguage")]
	public void InvalidDefinitionsFailNamingTheProblem(string body, string expected) {
		// Each faulty body is wrapped in a language keyed Broken, and the exception message must
		// name both the language and the faulty item.
		string xml = "<SyntaxLanguage Key='Broken' LanguageDefinitionVersion='3.0' Secure='True'>" + body + "</SyntaxLanguage>";
		SyntaxLanguageXmlSerializer serializer = new SyntaxLanguageXmlSerializer();
		InvalidLanguageDefinitionException e = Assert.Throws<InvalidLanguageDefinitionException>(() => serializer.LoadLanguages(new XmlTextReader(new StringReader(xml)), null));
		Assert.Contains("Broken", e.Message);
		Assert.Contains(expected, e.Message);
	}

	[Fact]
	public void ExportedStyleSettingsImportIntoAnotherLanguage() {
		SyntaxLanguage source = LoadTestLanguage();
		SyntaxLanguage target = LoadTestLanguage();
		HighlightingStyle style = source.HighlightingStyles["StringStyle"];
		style.ForeColor = Color.FromArgb(1, 2, 3);
		style.BackColor = Color.FromArgb(4, 5, 6);
		style.Bold = true;
		style.Underline = true;

		target.HighlightingStyles.ImportStyleSettings(source.HighlightingStyles.ExportStyleSettings());

		HighlightingStyle imported = target.HighlightingStyles["StringStyle"];
		Assert.Equal(Color.FromArgb(1, 2, 3).ToArgb(), imported.ForeColor.ToArgb());
		Assert.Equal(Color.FromArgb(4, 5, 6).ToArgb(), imported.BackColor.ToArgb());
		Assert.True(imported.Bold);
		// Italic is not changed on the source, so it is expected to stay false after the import.
		Assert.False(imported.Italic);
		Assert.True(imported.Underline);
		// Styles not changed on the source keep their loaded values, such as CommentStyle's italic
		// and empty back colour.
		Assert.True(target.HighlightingStyles["CommentStyle"].Italic);
		Assert.Equal(Color.Empty, target.HighlightingStyles["CommentStyle"].BackColor);
		Assert.False(target.IsUpdating);

		// A style with no key fails the import and still ends the update
		XmlDocument broken = new XmlDocument();
		// The style element has a Name but no Key attribute, which the import is expected to
		// reject with an ApplicationException.
		broken.LoadXml("<Styles><Style Name='NoKey' /></Styles>");
		Assert.Throws<ApplicationException>(() => target.HighlightingStyles.ImportStyleSettings(broken.DocumentElement));
		Assert.False(target.IsUpdating);
	}
}
