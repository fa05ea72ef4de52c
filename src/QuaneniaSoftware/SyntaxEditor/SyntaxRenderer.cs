using System.Collections;
using System.Text;

namespace QuaneniaSoftware.SyntaxEditor {
	/// <summary>
	/// Cuts text into tokens with the lexical states and pattern groups of a <see cref="SyntaxLanguage" />.
	/// </summary>
	internal class SyntaxRenderer {

		/// <summary>
		/// A lexical state being lexed: its language, the scope that entered it, and the state and language that the
		/// token ending it belongs to.
		/// </summary>
		private class Frame {
			internal LexicalState   EndState;
			internal SyntaxLanguage EndLanguage;
			internal SyntaxLanguage Language;
			internal LexicalScope   Scope;
			internal Token          StartToken;
			internal LexicalState   State;

			internal Frame(LexicalState state, LexicalScope scope, LexicalState endState, SyntaxLanguage endLanguage, Token startToken) {
				State       = state;
				Language    = state.Language;
				Scope       = scope;
				EndState    = endState;
				EndLanguage = endLanguage;
				StartToken  = startToken;
			}

			internal LexicalPatternGroup EndGroup {
				get {
					return (Scope != null ? Scope.EndLexicalPatternGroup : null);
				}
			}
		}

		/// <summary>
		/// Lexes text and hands each token to a parser, between its <see cref="ILexicalParser.PreParse" /> and
		/// <see cref="ILexicalParser.PostParse" />.
		/// </summary>
		/// <param name="language">The language of the text.</param>
		/// <param name="text">The text.</param>
		/// <param name="offset">The offset where lexing starts; on return, the offset where it stopped.</param>
		/// <param name="endOffset">The offset where lexing ends.</param>
		/// <param name="parser">The parser that receives the tokens; lexing stops when it answers <b>false</b>.</param>
		/// <param name="lexicalState">The lexical state at <paramref name="offset" />, or <see langword="null" /> for the language's default state.</param>
		/// <param name="maxTokenCount">The number of tokens after which lexing stops.</param>
		internal void ProcessParse(SyntaxLanguage language, StringBuilder text, ref int offset, int endOffset, ILexicalParser parser, LexicalState lexicalState, int maxTokenCount) {
			string source = text.ToString(0, endOffset);
			ArrayList frames = new ArrayList();
			frames.Add(new Frame(lexicalState != null ? lexicalState : language.DefaultLexicalState, null, null, null, null));
			int position = offset;
			int defaultStart = -1;
			int tokenCount = 0;
			SyntaxLanguage startingLanguage = null;

			// Hands one token to the parser; false when lexing must stop
			Token lastToken = null;
			bool Emit(int start, int end, LexicalPatternGroup group, LexicalPattern pattern, LexicalState state, SyntaxLanguage tokenLanguage, LexicalParseFlags flags) {
				if (startingLanguage != null) {
					if (tokenLanguage == startingLanguage)
						flags |= LexicalParseFlags.LanguageStart;
					startingLanguage = null;
				}
				Frame frame = (Frame)frames[frames.Count - 1];
				bool more = parser.SetLexicalParseData(start, end - start, new TokenInfo(group, pattern, state, tokenLanguage, frame.StartToken, flags), out lastToken);
				return (more && (++tokenCount < maxTokenCount));
			}

			// Hands on the run of text that no group matched as the state's default token
			bool FlushDefault() {
				if (defaultStart == -1)
					return true;
				Frame frame = (Frame)frames[frames.Count - 1];
				int start = defaultStart;
				defaultStart = -1;
				return Emit(start, position, null, null, frame.State, frame.Language, LexicalParseFlags.None);
			}

			parser.PreParse(offset);
			while ((position < endOffset) && (tokenCount < maxTokenCount)) {
				Frame frame = (Frame)frames[frames.Count - 1];
				LexicalPattern pattern;
				int length;

				// The group that ends the current state is tried first and wins when it matches
				LexicalPatternGroup endGroup = frame.EndGroup;
				if ((endGroup != null) && ((length = endGroup.Match(source, position, frame.Language, out pattern)) > 0)) {
					if (!FlushDefault())
						break;
					LexicalParseFlags flags = LexicalParseFlags.ScopeEnd;
					if (frame.Language != frame.EndLanguage)
						flags |= LexicalParseFlags.LanguageEnd;
					bool more = Emit(position, position + length, endGroup, pattern, frame.EndState, frame.EndLanguage, flags);
					position += length;
					frames.RemoveAt(frames.Count - 1);

					// A scope state transition goes on in its child state until the transition's pattern group matches
					LexicalStateTransition transition = frame.Scope.LexicalStateTransition;
					if (transition != null) {
						frames.Add(new Frame(transition.ChildLexicalState, transition.ChildLexicalScope, frame.EndState, frame.EndLanguage, lastToken));
						if (transition.ChildLexicalState.Language != frame.EndLanguage)
							startingLanguage = transition.ChildLexicalState.Language;
					}
					if (!more)
						break;
					continue;
				}

				// Otherwise the longest match of the child states' scope starts and the state's own groups wins
				int matchLength = 0;
				LexicalPatternGroup matchGroup = null;
				LexicalPattern matchPattern = null;
				LexicalScope matchScope = null;
				LexicalState matchState = null;
				foreach (LexicalState childState in frame.State.ChildLexicalStates) {
					foreach (LexicalScope scope in childState.LexicalScopes) {
						if ((length = scope.StartLexicalPatternGroup.Match(source, position, frame.Language, out pattern)) > matchLength) {
							matchLength  = length;
							matchGroup   = scope.StartLexicalPatternGroup;
							matchPattern = pattern;
							matchScope   = scope;
							matchState   = childState;
						}
					}
				}
				foreach (LexicalPatternGroup group in frame.State.LexicalPatternGroups) {
					if ((length = group.Match(source, position, frame.Language, out pattern)) > matchLength) {
						matchLength  = length;
						matchGroup   = group;
						matchPattern = pattern;
						matchScope   = null;
						matchState   = frame.State;
					}
				}

				if (matchLength == 0) {
					// A state whose scope has no end group is left as soon as none of its groups matches
					if ((frame.Scope != null) && (frame.EndGroup == null)) {
						if (!FlushDefault())
							break;
						frames.RemoveAt(frames.Count - 1);
						continue;
					}

					// Unmatched text joins the state's default token
					if (defaultStart == -1)
						defaultStart = position;
					position++;
					continue;
				}

				if (!FlushDefault())
					break;
				bool emitted = Emit(position, position + matchLength, matchGroup, matchPattern, matchState, frame.Language, (matchScope != null ? LexicalParseFlags.ScopeStart : LexicalParseFlags.None));
				position += matchLength;
				if (matchScope != null) {
					// A state with a child language lexes its inside in the child language's default state
					LexicalState childLanguageState = matchState.LexicalStateTransitionLexicalState;
					if (childLanguageState != null) {
						frames.Add(new Frame(childLanguageState, matchScope, matchState, frame.Language, lastToken));
						startingLanguage = childLanguageState.Language;
					}
					else
						frames.Add(new Frame(matchState, matchScope, matchState, frame.Language, lastToken));
				}
				if (!emitted)
					break;
			}
			FlushDefault();
			offset = position;
			parser.PostParse();
		}
	}
}
