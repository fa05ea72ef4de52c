using System.Collections;

namespace QuaneniaSoftware.SyntaxEditor {
	/// <summary>
	/// Represents the outlining regions of a <see cref="Document" />.
	/// </summary>
	public class DocumentOutlining {
		private Document      document;
		private OutliningMode mode;
		private OutliningNode rootNode = NewRootNode();

		internal DocumentOutlining(Document document) {
			this.document = document;
		}

		private static OutliningNode NewRootNode() {
			OutliningNode rootNode = new OutliningNode(null, new OutliningNodeParseData(null, false, false), 0);
			rootNode.EndOffset = int.MaxValue;
			return rootNode;
		}

		/// <summary>
		/// Rebuilds the regions from the tokens: each token's semantic parser starts and ends regions, and each stretch of
		/// child-language tokens becomes a region of its own with no visible indicator.
		/// </summary>
		/// <param name="tokens">The tokens of the document.</param>
		internal void UpdateAutomaticOutlining(TokenCollection tokens) {
			rootNode = NewRootNode();
			ArrayList openNodes = new ArrayList();
			openNodes.Add(rootNode);
			OutliningNode languageTransition = null;
			int lastEndOffset = 0;

			foreach (Token token in tokens) {
				bool childLanguage = (token.Language != document.Language);
				if ((!childLanguage) && (languageTransition != null)) {
					EndNodes(openNodes, openNodes.IndexOf(languageTransition), lastEndOffset);
					languageTransition = null;
				}
				else if ((childLanguage) && (languageTransition == null))
					languageTransition = StartNode(openNodes, token.StartOffset, new OutliningNodeParseData(token.Language.Key, false, true));

				string outliningKey;
				OutliningNodeAction action = token.Language.SemanticParser.GetTokenOutliningAction(token, out outliningKey);
				if (action == OutliningNodeAction.Start)
					StartNode(openNodes, token.StartOffset, new OutliningNodeParseData(outliningKey, true, false));
				else if (action == OutliningNodeAction.End) {
					// The innermost open node with the key ends here, with what opened inside it
					for (int i = openNodes.Count - 1; (i > 0) && (!((OutliningNode)openNodes[i]).ParseData.IsLanguageTransition); i--) {
						if (((OutliningNode)openNodes[i]).ParseData.Key == outliningKey) {
							EndNodes(openNodes, i, token.EndOffset);
							break;
						}
					}
				}
				lastEndOffset = token.EndOffset;
			}
			EndNodes(openNodes, 1, document.Length);
		}

		private static OutliningNode StartNode(ArrayList openNodes, int startOffset, IOutliningNodeParseData parseData) {
			OutliningNode node = new OutliningNode((OutliningNode)openNodes[openNodes.Count - 1], parseData, startOffset);
			openNodes.Add(node);
			return node;
		}

		private static void EndNodes(ArrayList openNodes, int index, int endOffset) {
			for (int i = openNodes.Count - 1; i >= index; i--) {
				((OutliningNode)openNodes[i]).EndOffset = endOffset;
				openNodes.RemoveAt(i);
			}
		}

		/////////////////////////////////////////////////////////////////////////////////////////////////////////////////

		/// <summary>
		/// Gets or sets the outlining mode.
		/// </summary>
		public OutliningMode Mode {
			get {
				return mode;
			}
			set {
				mode = value;
			}
		}

		/// <summary>
		/// Gets the node that spans the whole document and holds the regions.
		/// </summary>
		public OutliningNode RootNode {
			get {
				return rootNode;
			}
		}
	}
}
