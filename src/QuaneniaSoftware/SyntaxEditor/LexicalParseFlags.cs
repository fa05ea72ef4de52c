using System;

namespace QuaneniaSoftware.SyntaxEditor {

	/// <summary>
	/// Lists the various flags which can be assigned to tokens.
	/// </summary>
	[Flags]
	public enum LexicalParseFlags {

		/// <summary>
		/// A default value.
		/// </summary>
		None							= 0x0000,

		/// <summary>
		/// Indicates a loose match.
		/// </summary>
		LooseMatch						= 0x0001,

		/// <summary>
		/// Specifies that a scope start token has been encountered.
		/// </summary>
		ScopeStart						= 0x0002,

		/// <summary>
		/// Specifies that a scope end token has been encountered.
		/// </summary>
		ScopeEnd						= 0x0004,

		/// <summary>
		/// Indicates a direct state transition.
		/// </summary>
		DirectStateTransition			= 0x0008,

		/// <summary>
		/// Specifies that a scope state transition encountered a start token.
		/// </summary>
		ScopeStateTransitionStart		= 0x0010,
		
		/// <summary>
		/// Specifies that a scope state transition encountered an end token.
		/// </summary>
		ScopeStateTransitionEnd			= 0x0020,

		/// <summary>
		/// Specifies that a language start token has been encountered.
		/// </summary>
		LanguageStart					= 0x0040,

		/// <summary>
		/// Specifies that a language end token has been encountered.
		/// </summary>
		LanguageEnd						= 0x0080,

		/// <summary>
		/// Specifies that a token encountered is the start of a new content divider grouping.
		/// </summary>
		ContentDividerBefore			= 0x0100,

		/// <summary>
		/// Specifies that a token encountered completes the current content divider grouping.
		/// </summary>
		ContentDividerAfter				= 0x0200,

		/// <summary>
		/// Specifies that a token encountered should be excluded from content divider grouping.
		/// </summary>
		ContentDividerNone				= 0x0400,

		/// <summary>
		/// Specifies that a token is using some type of content divider handling.
		/// </summary>
		ContentDividerMask				= ContentDividerBefore | ContentDividerAfter | ContentDividerNone
	}
}
