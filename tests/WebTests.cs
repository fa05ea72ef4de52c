/*
 * Runs the example web site in an ASP.NET application domain of its own and checks rendered pages,
 * language caching and the configuration section handler. ExampleSite copies the example folder to
 * a new temporary folder, puts the library and test assemblies in its bin folder and creates a
 * PageHost there, and xUnit shares that one site among the WebTests tests. PageHost methods run
 * inside the site's domain: Get renders a page for a chosen user agent, and GetLanguage returns a
 * string that tells a cached language from a reload.
 */
using System;
using System.Drawing;
using System.IO;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Web;
using System.Web.Hosting;
using System.Xml;
using QuaneniaSoftware.CodeHighlighter;
using QuaneniaSoftware.SyntaxEditor;
using Xunit;

/// <summary>
/// Runs requests in an ASP.NET application domain of its own.
/// </summary>
public class PageHost : MarshalByRefObject {
	/// <summary>
	/// Reports the given user agent in place of the base class's value, so a test picks which
	/// browser the page renders for, while other known headers fall through to the base class.
	/// </summary>
	private class AgentWorkerRequest : SimpleWorkerRequest {
		private string userAgent;

		public AgentWorkerRequest(string page, string userAgent, TextWriter output) : base(page, "", output) {
			this.userAgent = userAgent;
		}

		public override string GetKnownRequestHeader(int index) {
			return (index == HeaderUserAgent ? userAgent : base.GetKnownRequestHeader(index));
		}
	}

	public string Get(string page, string userAgent) {
		StringWriter output = new StringWriter();
		HttpRuntime.ProcessRequest(new AgentWorkerRequest(page, userAgent, output));
		return output.ToString();
	}

	/// <summary>
	/// Calls GetLanguage in a request of its own; returns the name of the language's semantic parser and the language's identity.
	/// </summary>
	public string GetLanguage(string definitionPath, string semanticParserType, byte cacheLanguageTimeout) {
		CodeHighlighterConfiguration config = new CodeHighlighterConfiguration();
		config.SpacesInTabs = 0;
		config.CacheLanguageTimeout = cacheLanguageTimeout;
		SyntaxLanguageConfiguration languageConfig = new SyntaxLanguageConfiguration();
		languageConfig.DefinitionPath = definitionPath;
		languageConfig.SemanticParserType = semanticParserType;
		config.LanguageConfigs["Language"] = languageConfig;
		// Gives GetLanguage a new HTTP context, so each call runs as a request of its own.
		HttpContext.Current = new HttpContext(new SimpleWorkerRequest("Default.aspx", "", new StringWriter()));
		SyntaxLanguage language = CodeHighlighter.GetLanguage(config, "Language");
		// RuntimeHelpers.GetHashCode ignores any override, so calls that get the same
		// SyntaxLanguage object give equal strings, while a newly loaded one usually differs.
		return language.SemanticParser.GetType().Name + " " + RuntimeHelpers.GetHashCode(language);
	}
}

/// <summary>
/// A copy of the example site, with the library and the tests in its bin folder, and its host.
/// </summary>
public class ExampleSite {
	/// <summary>
	/// A new GUID per instance, written without hyphens, keeps each site's copy apart.
	/// </summary>
	public readonly string Folder = Path.Combine(Path.GetTempPath(), "CodeHighlighterTests", Guid.NewGuid().ToString("N"));
	public readonly PageHost Host;

	public ExampleSite() {
		CopyFolder(Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../example")), Folder);
		Directory.CreateDirectory(Path.Combine(Folder, "bin"));
		foreach (Type type in new[] { typeof(CodeHighlighter), typeof(PageHost) })
			File.Copy(type.Assembly.Location, Path.Combine(Folder, "bin", Path.GetFileName(type.Assembly.Location)));
		// CreateApplicationHost loads PageHost in the new domain from the site's bin folder, which
		// is why both assemblies are copied there first.
		Host = (PageHost)ApplicationHost.CreateApplicationHost(typeof(PageHost), "/", Folder);
	}

	private static void CopyFolder(string source, string target) {
		Directory.CreateDirectory(target);
		foreach (string file in Directory.GetFiles(source))
			File.Copy(file, Path.Combine(target, Path.GetFileName(file)));
		// Source bin folders are skipped at every level, so the site's bin holds only the
		// assemblies copied above.
		foreach (string folder in Directory.GetDirectories(source))
			if (Path.GetFileName(folder) != "bin")
				CopyFolder(folder, Path.Combine(target, Path.GetFileName(folder)));
	}
}

public class WebTests : IClassFixture<ExampleSite> {
	private ExampleSite site;

	public WebTests(ExampleSite site) {
		this.site = site;
	}

	[Fact]
	public void ControlRendersTheExamplePage() {
		string ie = site.Host.Get("Default.aspx", "Mozilla/4.0 (compatible; MSIE 6.0; Windows NT 5.1)");
		// Splitting on the function name gives one more piece than it has occurrences, so the
		// script must appear exactly once, and before the highlighted HTML.
		Assert.Equal(1, ie.Split(new[] { "function __QuaneniaCodeHighlighter_toggleOutlining" }, StringSplitOptions.None).Length - 1);
		Assert.True(ie.IndexOf("<script") < ie.IndexOf("<!-- BEGIN Quanenia CodeHighlighter HTML -->"));
		Assert.Contains("<span style=\"color: #008080; \">16</span><span style=\"color: #000000; \"><img src=\"/images/None.gif\" align=\"absmiddle\">", ie);
		Assert.Contains("<span style=\"color: #0000FF; \">public</span>", ie);
		Assert.Contains("DateTime.Now.Hour &lt; </span>", ie);
		Assert.Contains(" &amp;&amp; ", ie);
		Assert.Contains("Plain &lt;b&gt;text&lt;/b&gt; &amp; more", ie);

		string other = site.Host.Get("Default.aspx", "Mozilla/5.0 (X11; Linux x86_64) Chrome/120.0");
		Assert.DoesNotContain("<img", other);
		Assert.DoesNotContain("__QuaneniaCodeHighlighter", other);
		Assert.Contains("<span style=\"color: #008080; \">16</span> <span", other);
	}

	[Fact]
	public void GetLanguageCachesTheLanguageUntilItsFileChanges() {
		string path = Path.Combine(site.Folder, "Languages", "Cached.xml");
		File.Copy(Path.Combine(site.Folder, "Languages", "CSharp.xml"), path);
		// The parser type is given as type name and assembly name, without a namespace, since
		// BraceSemanticParser is declared outside any namespace.
		string first = site.Host.GetLanguage(path, "BraceSemanticParser, QuaneniaSoftware.CodeHighlighter.Tests", 3);
		Assert.StartsWith("BraceSemanticParser ", first);
		Assert.Equal(first, site.Host.GetLanguage(path, "BraceSemanticParser, QuaneniaSoftware.CodeHighlighter.Tests", 3));

		// A change to the definition file drops the cached language
		File.SetLastWriteTime(path, DateTime.Now.AddMinutes(1));
		string reloaded = first;
		// Polls up to 100 times, 100 ms apart, so about 10 seconds, until a new identity comes
		// back.
		for (int i = 0; (i < 100) && (reloaded == first); i++) {
			Thread.Sleep(100);
			reloaded = site.Host.GetLanguage(path, "BraceSemanticParser, QuaneniaSoftware.CodeHighlighter.Tests", 3);
		}
		Assert.NotEqual(first, reloaded);

		// A cache time of 0 loads the language on every request
		Assert.NotEqual(site.Host.GetLanguage(path, null, 0), site.Host.GetLanguage(path, null, 0));
	}

	[Fact]
	public void SectionHandlerReadsEverySetting() {
		XmlDocument document = new XmlDocument();
		document.LoadXml(
			"<CodeHighlighter><cacheLanguage minutes='7' />" +
			"<languages><language key='A' definitionPath='/a.xml' semanticParserType='P, Q' /><language key='B' definitionPath='/b.xml' /></languages>" +
			"<lineNumberMargin foreColor='Red' paddingCharacter='0' visible='true' /><outlining enabled='true' imagesPath='~/img' />" +
			"<spacesInTabs spaces='2' /></CodeHighlighter>");

		// Create gets no parent settings and no context, only the section element.
		CodeHighlighterConfiguration config = (CodeHighlighterConfiguration)new CodeHighlighterConfigurationSectionHandler().Create(null, null, document.DocumentElement);

		Assert.Equal(7, config.CacheLanguageTimeout);
		Assert.Equal("/a.xml", ((SyntaxLanguageConfiguration)config.LanguageConfigs["A"]).DefinitionPath);
		Assert.Equal("P, Q", ((SyntaxLanguageConfiguration)config.LanguageConfigs["A"]).SemanticParserType);
		// Language B has no semanticParserType attribute, which leaves the setting null.
		Assert.Null(((SyntaxLanguageConfiguration)config.LanguageConfigs["B"]).SemanticParserType);
		// Attribute text is converted to each setting's type: "Red" to Color.Red, "0" to a char,
		// and the cacheLanguage minutes to CacheLanguageTimeout.
		Assert.Equal(Color.Red, config.LineNumberMarginForeColor);
		Assert.Equal('0', config.LineNumberMarginPaddingCharacter);
		Assert.True(config.LineNumberMarginVisible);
		Assert.True(config.OutliningEnabled);
		Assert.Equal("~/img", config.OutliningImagesPath);
		Assert.Equal(2, config.SpacesInTabs);
	}
}
