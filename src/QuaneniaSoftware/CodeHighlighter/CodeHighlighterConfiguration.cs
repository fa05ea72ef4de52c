namespace QuaneniaSoftware.CodeHighlighter
{
	using System.Collections;
	using System.Drawing;


	#region CodeHighlighterConfiguration

	/// <summary>
	/// Configuration information for the CodeHighlighter.
	/// </summary>
	public class CodeHighlighterConfiguration
	{
		/// <summary>
		/// Minutes; being a byte it caps at 255, and Convert.ToByte in the handler throws for
		/// larger values. Also used by GetLanguage as a switch: zero disables the application cache
		/// of languages.
		/// </summary>
		private byte _cacheLanguageTimeout						= 3;
		private Hashtable _languageConfigs						= new Hashtable();
		private Color _lineNumberMarginForeColor;
		private char _lineNumberMarginPaddingCharacter			= ' ';
		private bool _lineNumberMarginVisible					= false;
		private bool _outliningEnabled							= false;
		private string _outliningImagesPath						= null;
		private byte _spacesInTabs								= 4;

		/// <summary>
		/// Initializes a new instance of the CodeHighlighterConfiguration class.
		/// </summary>
		public CodeHighlighterConfiguration() : base()
		{
			this.ResetLineNumberMarginForeColor();
		}

		/// <summary>
		/// Gets or sets the number of minutes to cache languages.
		/// </summary>
		public byte CacheLanguageTimeout
		{
			get
			{
				return _cacheLanguageTimeout;
			}
			set
			{
				_cacheLanguageTimeout = value;
			}
		}

		/// <summary>
		/// Gets the language configurations, keyed by language key.
		/// </summary>
		public Hashtable LanguageConfigs
		{
			get
			{
				return _languageConfigs;
			}
		}

		/// <summary>
		/// Gets or sets the Color to use when drawing text in the line number margin.
		/// </summary>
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
		/// Gets or sets the path of the images to use for outlining effects.
		/// </summary>
		public string OutliningImagesPath
		{
			get
			{
				return _outliningImagesPath;
			}
			set
			{
				_outliningImagesPath = value;
			}
		}

		/// <summary>
		/// Gets or sets the number of spaces to replace tabs with.
		/// </summary>
		public byte SpacesInTabs
		{
			get
			{
				return _spacesInTabs;
			}
			set
			{
				_spacesInTabs = value;
			}
		}
	}

	#endregion CodeHighlighterConfiguration
}
