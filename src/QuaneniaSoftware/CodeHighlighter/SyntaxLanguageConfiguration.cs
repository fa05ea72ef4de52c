namespace QuaneniaSoftware.CodeHighlighter
{
	#region SyntaxLanguageConfiguration

	/// <summary>
	/// Configuration information for a Language.
	/// </summary>
	public class SyntaxLanguageConfiguration
	{
		private string _definitionPath							= null;
		/// <summary>
		/// Holds the "TypeName, AssemblyName" form that GetLanguage splits on its first comma; null
		/// means no semantic parser is created.
		/// </summary>
		private string _semanticParserType						= null;

		/// <summary>
		/// Initializes a new instance of the SyntaxLanguageConfiguration class.
		/// </summary>
		public SyntaxLanguageConfiguration() : base()
		{
		}

		/// <summary>
		/// Gets or sets the path to the XML definition file.
		/// </summary>
		public string DefinitionPath
		{
			get
			{
				return _definitionPath;
			}
			set
			{
				_definitionPath = value;
			}
		}

		/// <summary>
		/// Gets or sets the assembly qualified name of the semantic parser used.
		/// </summary>
		public string SemanticParserType
		{
			get
			{
				return _semanticParserType;
			}
			set
			{
				_semanticParserType = value;
			}
		}
	}

	#endregion SyntaxLanguageConfiguration
}
