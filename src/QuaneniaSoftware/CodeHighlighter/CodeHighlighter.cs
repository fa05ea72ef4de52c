namespace QuaneniaSoftware.CodeHighlighter
{
	using System;
	using System.ComponentModel;
	using System.Drawing;
	using System.IO;
	using System.Runtime.Remoting;
	using QuaneniaSoftware.SyntaxEditor;
	using System.Web;
	using System.Web.Caching;
	using System.Web.UI;
	using System.Web.UI.WebControls;


	#region CodeHighlighter

	/// <summary>
	/// Represents a Control that syntax highlights block-styled source code.
	/// </summary>
	public class CodeHighlighter : Control
	{
        private string _languageKey;
		private Color _lineNumberMarginForeColor;
		private char _lineNumberMarginPaddingCharacter = ' ';
		private bool _lineNumberMarginVisible = false;
		private string _output;
		private bool _outliningEnabled;
		private EventHandler _postRender;

		/// <summary>
		/// The key in the request's Context.Items that records that the page script has been written.
		/// </summary>
		private const string OutliningScriptKey			= "QuaneniaSoftware.CodeHighlighter/OutliningScript";

		/// <summary>
		/// Initializes a new instance of the CodeHighlighter class.
		/// </summary>
		public CodeHighlighter() : base()
		{
			// Set defaults
			this.ResetLineNumberMarginForeColor();

			// Values from the configuration section override the Teal default set just above; when
			// no section is registered, GetConfig returns null and the defaults stay.
			CodeHighlighterConfiguration config = GetConfiguration();
			if (config != null)
			{
				_lineNumberMarginForeColor				= config.LineNumberMarginForeColor;
				_lineNumberMarginPaddingCharacter		= config.LineNumberMarginPaddingCharacter;
				_lineNumberMarginVisible				= config.LineNumberMarginVisible;
				_outliningEnabled						= config.OutliningEnabled;
			}
		}
        
        /// <summary>
        /// Occurs immediately after the code is syntax highlighted and the Output property has been updated.
        /// </summary>
        [
        Category("Behavior"),
        Description("Occurs immediately after the code is syntax highlighted and the Output property has been updated.")
        ]
        public event EventHandler PostRender
        {
            add
            {
                _postRender += value;
            }
            remove
            {
                _postRender -= value;
			}
		}

		/// <summary>
		/// Raises the PostRender event.
		/// </summary>
		/// <param name="e">An EventArgs object that contains the event data.</param>
		protected virtual void OnPostRender(EventArgs e)
		{
			if (_postRender != null)
				_postRender(this, e);
		}

		/// <summary>
		/// Returns whether outlining should be used.
		/// </summary>
		private bool getOutliningEnabled()
		{
			// Outlining is only turned on when the browser name contains "IE"; for any other
			// browser the OutliningEnabled setting is ignored.
			if (Page.Request.Browser.Browser.ToUpper().IndexOf("IE") == -1)
				return false;

			// Controlled by OutliningEnabled
			return _outliningEnabled;
		}

		/// <summary>
		/// Returns the configuration for the <see cref="CodeHighlighter"/>.
		/// </summary>
		private CodeHighlighterConfiguration GetConfiguration()
		{
			// The section name must match the one registered in web.config, or this returns null
			// and any later use of config fails.
			return (CodeHighlighterConfiguration)System.Configuration.ConfigurationSettings.GetConfig("Infragistics.Web/CodeHighlighter");
		}

		/// <summary>
		/// Updates the output property by generating HTML from the Text property.
		/// </summary>
		private void updateOutput()
		{
			CodeHighlighterConfiguration config				= GetConfiguration();
			string text										= this.Text;

			// With no language key the text is only HTML-encoded, so this path needs no
			// configuration section at all.
			if (_languageKey == null)
			{
				_output										= HttpUtility.HtmlEncode(text);
				return;
			}

			// An unknown key is reported here with a readable message rather than failing later
			// inside GetLanguage on a null cast.
			if (config.LanguageConfigs[_languageKey] == null)
				throw new ApplicationException("Could not find a CodeHighlighterLanguage configuration element with key \"" + _languageKey + "\" in the CodeHighlighter section of web.config.");

			SyntaxLanguage language							= GetLanguage(config, _languageKey);

			CodeHighlighterEngine engine					= new CodeHighlighterEngine();
			engine.LineNumberMarginForeColor				= _lineNumberMarginForeColor;
			engine.LineNumberMarginPaddingCharacter			= _lineNumberMarginPaddingCharacter;
			engine.LineNumberMarginVisible					= _lineNumberMarginVisible;
			engine.OutliningEnabled							= getOutliningEnabled();
			// ResolveUrl turns an application-relative path such as "~/images" into a URL the
			// browser can request.
			engine.OutliningImagesPath						= Page.ResolveUrl(config.OutliningImagesPath);
			engine.SpacesInTabs								= config.SpacesInTabs;

			// UniqueID goes into every outlining element id, so two highlighters on one page do
			// not collide.
			_output											= engine.GenerateHtmlInline(this.UniqueID, text, language);
		}

		/// <summary>
		/// Returns the SyntaxLanguage for the specified language key.
		/// </summary>
		public static SyntaxLanguage GetLanguage(CodeHighlighterConfiguration config, string languageKey)
		{
			SyntaxLanguageConfiguration langConfig		= (SyntaxLanguageConfiguration)config.LanguageConfigs[languageKey];
			// The key is built from the definition path, so language keys that share a file also
			// share one cache entry.
			string cacheKey								= "Infragistics.Web/" + langConfig.DefinitionPath;

			// The application cache is only consulted when CacheLanguageTimeout is above zero; with
			// zero the language is loaded again on each request.
			if (config.CacheLanguageTimeout > 0)
			{
				if (HttpContext.Current.Cache[cacheKey] != null)
					return (SyntaxLanguage)HttpContext.Current.Cache[cacheKey];
			}

			// Ensures a reference to a SyntaxLanguage exists in Context.Items for this request
			if (HttpContext.Current.Items[cacheKey] == null)
			{
				// Load the language for the first time and store it in the context items
				SyntaxLanguage language					= SyntaxLanguage.LoadFromXml(langConfig.DefinitionPath, 0);
				// SemanticParserType is read as "TypeName, AssemblyName": the part after the first
				// comma is the assembly and the part before it is the type. A value with no comma
				// makes parts[1] throw.
				if (langConfig.SemanticParserType != null)
				{
					// Create an instance of the semantic parser based on the assembly qualified name
					string[] parts =  langConfig.SemanticParserType.Split(',');
					ObjectHandle oh = Activator.CreateInstance(parts[1].Trim(), parts[0].Trim());
					language.SemanticParser				= (SemanticParser)oh.Unwrap();
				}
				// Storing the language in Items means later controls on the same request reuse
				// this instance even when the application cache is bypassed.
				HttpContext.Current.Items[cacheKey]		= language;
			}

			if ((config.CacheLanguageTimeout > 0) && (HttpContext.Current.Cache[cacheKey] == null))
			{
				// Cache the language if it is not cached yet
				if (HttpContext.Current.Items[cacheKey] != null)
				{
					// The entry expires after CacheLanguageTimeout minutes (3 by default), or
					// sooner when the definition file changes through the CacheDependency;
					// TimeSpan.Zero means there is no sliding expiration.
					HttpContext.Current.Cache.Insert(
						cacheKey,
						HttpContext.Current.Items[cacheKey],
						new CacheDependency(langConfig.DefinitionPath), 
						DateTime.Now.AddMinutes(config.CacheLanguageTimeout), 
						TimeSpan.Zero);
				}
			}
			
			// Return the language in the context items
			return (SyntaxLanguage)HttpContext.Current.Items[cacheKey];
		}

		/// <summary>
		/// The key of the language file to load.
		/// </summary>
		[
		Category("Behavior"),
		Description("The key of the language file to load.")
		]
		public string LanguageKey
		{
			get
			{
				return _languageKey;
			}
			set
			{
				_languageKey = value;
			}
		}

		/// <summary>
		/// Gets or sets the Color to use when drawing text in the line number margin.
		/// </summary>
		[
		Category("Appearance"),
		Description("The Color to use when drawing text in the line number margin.")
		]
		public Color LineNumberMarginForeColor
		{
			get
			{
				return _lineNumberMarginForeColor;
			}
			set
			{
				_lineNumberMarginForeColor = value;
			}
		}

		/// <summary>
		/// Resets the <see cref="LineNumberMarginForeColor"/> property to its default value.
		/// </summary>
		public virtual void ResetLineNumberMarginForeColor()
		{
			this.LineNumberMarginForeColor = Color.Teal;
		}

		/// <summary>
		/// Returns whether the <see cref="LineNumberMarginForeColor"/> property should be persisted.
		/// </summary>
		public virtual bool ShouldSerializeLineNumberMarginForeColor()
		{
			return (this.LineNumberMarginForeColor != Color.Teal);
		}
		
		/// <summary>
		/// Gets or sets the character to use for padding small line numbers.
		/// </summary>
		[
		DefaultValue(' '),
		Category("Behavior"),
		Description("The character to use for padding small line numbers.")
		]
		public char LineNumberMarginPaddingCharacter
		{
			get
			{
				return _lineNumberMarginPaddingCharacter;
			}
			set
			{
				_lineNumberMarginPaddingCharacter = value;
			}
		}

		/// <summary>
		/// Gets or sets whether to show the line number margin.
		/// </summary>
		[
		DefaultValue(false),
		Category("Appearance"),
		Description("Whether to show the line number margin.")
		]
		public bool LineNumberMarginVisible
		{
			get
			{
				return _lineNumberMarginVisible;
			}
			set
			{
				_lineNumberMarginVisible = value;
			}
		}

		/// <summary>
		/// Gets or sets whether outlining is enabled.
		/// </summary>
		[
		DefaultValue(false),
		Category("Appearance"),
		Description("Whether outlining is enabled.")
		]
		public bool OutliningEnabled
		{
			get
			{
				return _outliningEnabled;
			}
			set
			{
				_outliningEnabled = value;
			}
		}

		/// <summary>
		/// Gets the output of the code highlighter.
		/// </summary>
		[
		Category("Data"),
		Description("The output of the code highlighter.")
		]
		public string Output
		{
			get
			{
				return _output;
			}
			set
			{
				_output = value;
			}
		}

		/// <summary>
		/// Renders the contents of the Control.
		/// </summary>
		/// <param name="writer">The HtmlTextWriter object that receives the server control content.</param>
		protected override void Render(HtmlTextWriter writer)
		{
			// Output is rebuilt on every render, so any value assigned to Output before rendering
			// is overwritten.
			updateOutput();
			OnPostRender(EventArgs.Empty);

			if (_output != null)
			{
				writeOutliningScript(writer);
				writer.Write(_output);
			}
		}

		/// <summary>
		/// Writes the page script that outlining needs, once per request, when outlining is on.
		/// </summary>
		/// <param name="writer">The HtmlTextWriter object that receives the server control content.</param>
		private void writeOutliningScript(HtmlTextWriter writer)
		{
			if ((!getOutliningEnabled()) || (Context.Items[OutliningScriptKey] != null))
				return;
			Context.Items[OutliningScriptKey]				= true;

			using (StreamReader reader = new StreamReader(typeof(CodeHighlighter).Assembly.GetManifestResourceStream("QuaneniaSoftware.CodeHighlighter.CodeHighlighter.js")))
				writer.Write("<script type=\"text/javascript\">\r\n" + reader.ReadToEnd() + "</script>\r\n");
		}

		/// <summary>
		/// Gets or sets the code to syntax highlight.
		/// </summary>
		[
		Category("Data"),
		Description("The code to syntax highlight.")
		]
		public string Text
		{
			get
			{
				// The code is kept HTML-encoded in a first child LiteralControl, so markup written
				// inside the tag and values set through this property both round-trip through
				// decoding.
				string text									= null;
				// If the literal control exists, return its text (HTML-decoded)
				if ((HasControls()) && (Controls[0] is LiteralControl))
					text									= ((LiteralControl)Controls[0]).Text;
				return HttpUtility.HtmlDecode(text);
			}
			set
			{
				// Clearing first keeps the literal at Controls[0], where the getter looks for it.
				Controls.Clear();
				Controls.Add(new LiteralControl(HttpUtility.HtmlEncode(value)));
			}
		}
	}

	#endregion CodeHighlighter
}
