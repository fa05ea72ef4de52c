using System.Collections;

namespace QuaneniaSoftware.SyntaxEditor {
	/// <summary>
	/// Represents a region of a <see cref="Document" /> that can be collapsed.
	/// </summary>
	public class OutliningNode {
		private ArrayList               childNodes = new ArrayList();
		private int                     endOffset;
		private bool                    expanded   = true;
		private OutliningNode           parentNode;
		private IOutliningNodeParseData parseData;
		private int                     startOffset;

		internal OutliningNode(OutliningNode parentNode, IOutliningNodeParseData parseData, int startOffset) {
			this.parentNode  = parentNode;
			this.parseData   = parseData;
			this.startOffset = startOffset;
			if (parentNode != null)
				parentNode.childNodes.Add(this);
		}

		/// <summary>
		/// Returns the next node after this one in document order (its own children first, then later siblings of it
		/// and of its ancestors) that starts at or after an offset.
		/// </summary>
		/// <param name="offset">The offset.</param>
		/// <returns>The node, or <see langword="null" /> when there is none.</returns>
		public OutliningNode GetChildNodeAtOffset(int offset) {
			OutliningNode node = this;
			while ((node = node.GetNextNode()) != null) {
				if (node.startOffset >= offset)
					return node;
			}
			return null;
		}

		/// <summary>
		/// Returns the depth of the node: 0 for the root.
		/// </summary>
		public int GetLevel() {
			int level = 0;
			for (OutliningNode node = parentNode; node != null; node = node.parentNode)
				level++;
			return level;
		}

		private OutliningNode GetNextNode() {
			if (childNodes.Count > 0)
				return (OutliningNode)childNodes[0];
			for (OutliningNode node = this; node.parentNode != null; node = node.parentNode) {
				ArrayList siblings = node.parentNode.childNodes;
				int index = siblings.IndexOf(node);
				if (index + 1 < siblings.Count)
					return (OutliningNode)siblings[index + 1];
			}
			return null;
		}

		/////////////////////////////////////////////////////////////////////////////////////////////////////////////////

		/// <summary>
		/// Gets the offset just after the region; <see cref="int.MaxValue" /> for the root.
		/// </summary>
		public int EndOffset {
			get {
				return endOffset;
			}
			internal set {
				endOffset = value;
			}
		}

		/// <summary>
		/// Gets or sets whether the region is expanded.
		/// </summary>
		public bool Expanded {
			get {
				return expanded;
			}
			set {
				expanded = value;
			}
		}

		/// <summary>
		/// Gets whether the node is the root, which spans the whole document.
		/// </summary>
		public bool IsRoot {
			get {
				return (parentNode == null);
			}
		}

		/// <summary>
		/// Gets the node that contains this one.
		/// </summary>
		public OutliningNode ParentNode {
			get {
				return parentNode;
			}
		}

		/// <summary>
		/// Gets the parse information of the node.
		/// </summary>
		public IOutliningNodeParseData ParseData {
			get {
				return parseData;
			}
		}

		/// <summary>
		/// Gets the offset where the region starts.
		/// </summary>
		public int StartOffset {
			get {
				return startOffset;
			}
		}
	}
}
