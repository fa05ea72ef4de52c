namespace QuaneniaSoftware.CodeHighlighter
{
	using System;
	using System.Collections;
	using System.Drawing;
	using System.Text;
	using System.Web;
	using System.Web.UI;
	using QuaneniaSoftware.SyntaxEditor;

	#region CodeHighlighterEngine

	/// <summary>
	/// Represents a engine that syntax highlights block-styled source code.
	/// </summary>
	public partial class CodeHighlighterEngine
	{
		private Document _document;
		private char _lineNumberMarginPaddingCharacter			= ' ';
		private bool _lineNumberMarginVisible					= false;
		private HighlightingStyle _lineNumberMarginStyle;
        private bool _outliningEnabled                          = false;
        private string _outliningImagesPath                     = null;
		private byte _spacesInTabs								= 4;


		/// <summary>
		/// Initializes a new instance of the CodeHighlighterEngine class.
		/// </summary>
		public CodeHighlighterEngine() : base()
		{
			// Set defaults
			this.ResetLineNumberMarginForeColor();
			// The engine owns a single Document, so each GenerateHtmlInline call replaces the text
			// of the previous one.
			_document						= new Document();
		}
		
		/// <summary>
		/// Generates outlining data used for the HTML output.
		/// </summary>
		/// <param name="uniqueID">The unique ID of the Control's instance being rendered.</param>
		private ArrayList getOutliningData(string uniqueID)
		{
			// Produces one entry per line: one for each '\n' plus a final one for the last line.
			// GenerateHtmlInline indexes this list by line number minus one.
			ArrayList outliningData							= new ArrayList();
			ArrayList outliningNodeLines					= new ArrayList();
			OutliningNode part								= _document.Outlining.RootNode;
			OutliningNode node								= part.GetChildNodeAtOffset(0);
			bool isRootNodes								= true;
			bool nodeVisible								= false;
			for (int i = 0; i < _document.Length; i++)
			{
				if ((_outliningEnabled) && (node != null) && (node.StartOffset == i))
				{
					part = node;
					node = node.GetChildNodeAtOffset(i);
					if (part.ParseData.IndicatorVisible)
					{
						// Same id format as the span written in GenerateHtmlInline, for example
						// "olNctl0S10E42" for ID "ctl0" and offsets 10 and 42, so the line markers
						// and the region match.
						string outliningNodeKey				= String.Format("olN{0}S{1}E{2}", uniqueID, part.StartOffset, part.EndOffset);
						if (isRootNodes)
						{
							if (part.Expanded)
								outliningNodeLines.Add(new OutliningNodeEntry(OutliningState.Start_Collapsible, outliningNodeKey));
							else
								outliningNodeLines.Add(new OutliningNodeEntry(OutliningState.Start_NonCollapsible, outliningNodeKey));
						}
						else
						{
							if (part.Expanded)
								outliningNodeLines.Add(new OutliningNodeEntry(OutliningState.Start_Collapsible_Child, outliningNodeKey));
							else
								outliningNodeLines.Add(new OutliningNodeEntry(OutliningState.Start_NonCollapsible_Child, outliningNodeKey));
						}
						// After the first visible node in a branch, later starts are treated as
						// child regions.
						isRootNodes							= part.IsRoot;
					}
				}
				else if ((_outliningEnabled) && (part != null) && (part.EndOffset == i))
				{
					nodeVisible								= part.ParseData.IndicatorVisible;
					// Several nodes can end at the same offset, so the walk climbs until it
					// reaches a parent that ends later.
					while (part.EndOffset == i)
						part								= part.ParentNode;
					isRootNodes								= part.IsRoot;
				}

				if (_document[i] == '\n')
				{
					// Only the first node that starts on a line is kept; other starts on that line
					// get no marker of their own.
					if (outliningNodeLines.Count > 0)
						outliningData.Add(outliningNodeLines[0]);
					else if (nodeVisible)
						if (isRootNodes)
							outliningData.Add(new OutliningNodeEntry(OutliningState.CollapsibleParentLines, null));
						else
							outliningData.Add(new OutliningNodeEntry(OutliningState.CollapsibleChildLines, null));
                    else if ((part != null) && part.IsRoot)
						outliningData.Add(new OutliningNodeEntry(OutliningState.None, null));
					else
						outliningData.Add(new OutliningNodeEntry(OutliningState.ContinueChildLine, null));

					// Reset per line so that the state of one line does not carry into the next.
					isRootNodes								= part.IsRoot;
					nodeVisible								= false;
					outliningNodeLines.Clear();
				}
			}

			if (outliningNodeLines.Count > 0)
				outliningData.Add(outliningNodeLines[0]);
			else if (nodeVisible)
				if (isRootNodes)
					outliningData.Add(new OutliningNodeEntry(OutliningState.CollapsibleParentLines, null));
				else
					outliningData.Add(new OutliningNodeEntry(OutliningState.CollapsibleChildLines, null));
			else if ((part != null) && part.IsRoot)
				outliningData.Add(new OutliningNodeEntry(OutliningState.None, null));
			else
				outliningData.Add(new OutliningNodeEntry(OutliningState.ContinueChildLine, null));

			return outliningData;
		}

		/// <summary>
		/// Appends the line number beginning at the current index to the StringBuilder.
		/// </summary>
		/// <param name="sb">The StringBuilder to use.</param>
		/// <param name="currentLineIndex">The index of the line.</param>
		/// <param name="lineNumberMaxLength">The maximum length (in characters) of the line number.</param>
		/// <param name="lastHighlightingStyle">The last HighlightingStyle rendered.</param>
		/// <param name="lastToken">The last Token rendered.</param>
		private void appendLineNumber(StringBuilder sb, int currentLineIndex, int lineNumberMaxLength, HighlightingStyle lastHighlightingStyle, Token lastToken)
		{
			if (!_lineNumberMarginVisible)
				return;

			// The open highlighting span is closed before the margin and reopened after it, so the
			// margin never takes the token's colour.
			if (lastHighlightingStyle != null)
				sb.Append("</span>");

			// Pad the line number
			string lineNumber;
			// Pads to the width of the largest line number; for example with 120 lines and a space
			// pad, line 7 becomes "  7".
			if (currentLineIndex.ToString().Length < lineNumberMaxLength)
				lineNumber									= new String(_lineNumberMarginPaddingCharacter, lineNumberMaxLength - currentLineIndex.ToString().Length) + currentLineIndex;
			else
				lineNumber									= currentLineIndex.ToString();

			// With outlining on, the separating space is left out.
			sb.Append(String.Format("<span style=\"{0}\">{1}</span>{2}", _lineNumberMarginStyle.ToCssString(Color.Empty), lineNumber, (_outliningEnabled ? String.Empty : " ")));
			if (lastHighlightingStyle != null)
				sb.Append(String.Format("<span style=\"{0}\">", lastHighlightingStyle.ToCssString(lastToken.Language.BackColor)));
		}

		/// <summary>
		/// Generates HTML from the specified code.
		/// </summary>
		/// <param name="code">The source code to highlight.</param>
		/// <param name="language">The SyntaxLanguage to use.</param>
		/// <param name="uniqueID">The unique ID of the Control's instance being rendered.</param>
		/// <returns>A string containing a block of highlighted HTML.</returns>
		public string GenerateHtmlInline(string uniqueID, string code, SyntaxLanguage language)
		{
			_document.ApplyLanguage(language);
			_document.Outlining.Mode						= OutliningMode.Automatic;
			_document.Text									= code;
			// Update tokens must be called before the semantic parser is called
			_document.Tokens.Update();
			// Digit count of the line total, used as the padding width.
			int lineNumberMaxLength							= _document.GetLineCount().ToString().Length;

			System.Text.StringBuilder sb					= new System.Text.StringBuilder();
			sb.Append("\r\n<!-- BEGIN Quanenia CodeHighlighter HTML -->\r\n");

			// Allow the semantic parser to setup
			_document.Language.SemanticParser.BeginParse(_document);

			// Parse the tokens
			SyntaxRenderer renderer							= new SyntaxRenderer();
			System.Text.StringBuilder sourceText			= _document.GetTextBuilder();
			int startOffset									= 0;
			renderer.ProcessParse(language, sourceText, ref startOffset, sourceText.Length, _document.Tokens, null, Int32.MaxValue);

			// Allow the semantic parser to cleanup
			_document.Language.SemanticParser.AfterParseAfterMarkerTranslation(_document);
			_document.Language.SemanticParser.AfterParse(_document);

            sb.Append("<span class=\"cHlSrc\">");

			// Write the first line number
			int currentLineIndex							= 0;
			appendLineNumber(sb, ++currentLineIndex, lineNumberMaxLength, null, null);

			OutliningNode part								= _document.Outlining.RootNode;
			OutliningNode node								= part.GetChildNodeAtOffset(0);

			// Get outlining data for lines
			ArrayList outliningData							= null;
			OutliningNodeEntry lastOutliningNodeState		= null;
			if (_outliningEnabled)
			{
				outliningData								= getOutliningData(uniqueID);
				// outliningData holds one entry per line, so the index is the 1-based line number
				// minus one.
				lastOutliningNodeState						= (OutliningNodeEntry)outliningData[currentLineIndex-1];
				sb.Append(getOutliningStart(lastOutliningNodeState.State, lastOutliningNodeState.NodeKey));
			}

			// Render code
			HighlightingStyle lastHighlightingStyle			= null;
			for (int i = 0; i < _document.Tokens.Count; i++)
			{
				Token token									= _document.Tokens[i];
				if ((_outliningEnabled) && (node != null) && (node.StartOffset == token.StartOffset))
				{
					part									= node;
					node									= node.GetChildNodeAtOffset(token.StartOffset);
					if (lastHighlightingStyle != null)
					{
						sb.Append("</span>");
						lastHighlightingStyle				= null;
					}

					_document.Language.SemanticParser.BeginOutliningParse(part);
					string outliningNodeKey					= String.Format("olN{0}S{1}E{2}", uniqueID, part.StartOffset, part.EndOffset);
					// Each region is written as two sibling spans: a collapsed one, hidden while
					// expanded, and an expanded one with the id suffix "e", hidden while
					// collapsed. The expanded one is closed by one "</span>" below.
					sb.Append(String.Format("<span id=\"{0}\"{1}><script>__QuaneniaCodeHighlighter_outliningInvisible({2});</script><span class=\"cHlOlSrc\">", outliningNodeKey, (part.Expanded ? " style=\"display:none;\"" : String.Empty), part.GetLevel()));
					sb.Append(String.Format("</span></span><span id=\"{0}e\"{1}>", outliningNodeKey, (part.Expanded ? String.Empty : " style=\"display:none;\"")));
				}

				// Append highlighting style span open tag
				HighlightingStyle thisHighlightingStyle		= token.HighlightingStyle;
				if (!thisHighlightingStyle.Equals(lastHighlightingStyle))
				{
					if (lastHighlightingStyle != null)
						sb.Append("</span>");
					
					lastHighlightingStyle					= thisHighlightingStyle;
					sb.Append(String.Format("<span style=\"{0}\">", lastHighlightingStyle.ToCssString(token.Language.BackColor)));
				}

				// Read each character of this token
				string tokenText							= _document.GetTokenText(token);
				bool lineFeedAtEndOffset					= false;
				for (int j = 0; j < tokenText.Length; j++)
				{
					switch (tokenText[j])
					{
						case '\t':
							sb.Append(new String(' ', _spacesInTabs));
							break;
						case '\r':
							break;
						case '\n':
							// A line feed that ends the region is held back until the region spans
							// are closed, so the break lands outside the collapsible block;
							// language transitions are excluded from this.
							if ((!_outliningEnabled) || (part.EndOffset != token.EndOffset) || (j != tokenText.Length - 1) || (part.ParseData.IsLanguageTransition))
							{
								sb.Append("<br>");
								currentLineIndex++;
								appendLineNumber(sb, currentLineIndex, lineNumberMaxLength, lastHighlightingStyle, token);
								if (_outliningEnabled)
								{
									lastOutliningNodeState	= (OutliningNodeEntry)outliningData[currentLineIndex-1];
									sb.Append(getOutliningStart(lastOutliningNodeState.State, lastOutliningNodeState.NodeKey));
								}
							}
							else
								lineFeedAtEndOffset			= true;
							break;
						default:
							sb.Append(HttpUtility.HtmlEncode(tokenText[j].ToString()));
							break;
					}
				}

				// Closes every region that ends at this token, innermost first, and drops the
				// style span first so the tags stay nested.
				if ((_outliningEnabled) && (part.EndOffset == token.EndOffset))
				{
					if (lastHighlightingStyle != null)
					{
						sb.Append("</span>");
						lastHighlightingStyle				= null;
					}

					do
					{
						sb.Append("</span>");
						part								= part.ParentNode;
					}
					while (part.EndOffset == token.EndOffset);
				}

				// If there was a line feed at this token's end offset
				if (lineFeedAtEndOffset)
				{
					sb.Append("<br>");
					currentLineIndex++;
					appendLineNumber(sb, currentLineIndex, lineNumberMaxLength, lastHighlightingStyle, token);
					if (_outliningEnabled)
					{
						lastOutliningNodeState				= (OutliningNodeEntry)outliningData[currentLineIndex-1];
						sb.Append(getOutliningStart(lastOutliningNodeState.State, lastOutliningNodeState.NodeKey));
					}
				}
			}

			if (lastHighlightingStyle != null)
				sb.Append("</span>");
			sb.Append("</span>\r\n");

			return sb.ToString();
		}
		
		/// <summary>
		/// Gets or sets the Color to use when drawing text in the line number margin.
		/// </summary>
		public Color LineNumberMarginForeColor
		{
			get
			{
				return _lineNumberMarginStyle.ForeColor;
			}
			set
			{
				// The margin colour lives only in this style object, so the getter reads it back
				// from there.
				_lineNumberMarginStyle = new HighlightingStyle("lineNumberMargin", null, value, Color.Empty, false, false, false);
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

		
		/// <summary>
		/// Used for storing simple data about outlining.
		/// </summary>
		internal partial class OutliningNodeEntry
		{
			internal string NodeKey;

			internal OutliningNodeEntry(OutliningState outliningState, string outliningNodeKey) 
			{
				this.State				= outliningState;
				this.NodeKey			= outliningNodeKey;
			}
		}
		
		
	}
	#endregion CodeHighlighterEngine
}
