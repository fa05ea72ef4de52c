namespace QuaneniaSoftware.CodeHighlighter
{
	using System;

	#region CodeHighlighterEngine

	public partial class CodeHighlighterEngine
	{
		/// <summary>
		/// The picture in the outlining margin of a line.
		/// </summary>
		internal enum OutliningState
		{
			/// <summary>The first line of an expanded region that is not inside another.</summary>
			Start_Collapsible,
			/// <summary>The first line of a collapsed region that is not inside another.</summary>
			Start_NonCollapsible,
			/// <summary>The first line of a collapsed region inside another.</summary>
			Start_NonCollapsible_Child,
			/// <summary>The first line of an expanded region inside another.</summary>
			Start_Collapsible_Child,
			/// <summary>The last line of a region that is not inside another.</summary>
			CollapsibleParentLines,
			/// <summary>The last line of a region inside another.</summary>
			CollapsibleChildLines,
			/// <summary>A line inside a region.</summary>
			ContinueChildLine,
			/// <summary>A line outside any region.</summary>
			None
		}

		internal partial class OutliningNodeEntry
		{
			internal OutliningState State;
		}

		/// <summary>
		/// Returns the outlining margin of a line: the picture for its state from <see cref="OutliningImagesPath"/>.
		/// A region's first line can be clicked to collapse or expand the region.
		/// </summary>
		/// <param name="state">The outlining state of the line.</param>
		/// <param name="outliningNodeKey">The id of the region that starts on the line, or null.</param>
		private string getOutliningStart(OutliningState state, string outliningNodeKey)
		{
			OutliningState expandedState;
			OutliningState collapsedState;
			switch (state)
			{
				case OutliningState.Start_Collapsible:
				case OutliningState.Start_NonCollapsible:
					expandedState								= OutliningState.Start_Collapsible;
					collapsedState								= OutliningState.Start_NonCollapsible;
					break;
				case OutliningState.Start_NonCollapsible_Child:
				case OutliningState.Start_Collapsible_Child:
					expandedState								= OutliningState.Start_Collapsible_Child;
					collapsedState								= OutliningState.Start_NonCollapsible_Child;
					break;
				default:
					return String.Format("<img src=\"{0}\" align=\"absmiddle\">", getOutliningImageUrl(state));
			}
			return String.Format("<img src=\"{0}\" align=\"absmiddle\" style=\"cursor:pointer;\" onclick=\"__QuaneniaCodeHighlighter_toggleOutlining('{1}', this, '{2}', '{3}');\">",
				getOutliningImageUrl(state), outliningNodeKey, getOutliningImageUrl(expandedState), getOutliningImageUrl(collapsedState));
		}

		/// <summary>
		/// Returns the URL of the picture for an outlining state.
		/// </summary>
		private string getOutliningImageUrl(OutliningState state)
		{
			return String.Format("{0}/{1}.gif", (_outliningImagesPath == null ? String.Empty : _outliningImagesPath.TrimEnd('/')), state);
		}
	}

	#endregion CodeHighlighterEngine
}
