using System.Collections.Specialized;
using System.Drawing;

namespace QuaneniaSoftware.SyntaxEditor {
	/// <summary>
	/// Holds what the loader reads for a <see cref="SyntaxLanguage" /> until <see cref="SyntaxLanguage.Initialize" /> uses it.
	/// </summary>
	internal class SyntaxLanguageDeserializationData {
		internal string FileName;
		internal string FolderPath;
	}

	/// <summary>
	/// Holds the keys the loader reads for a <see cref="LexicalState" />.
	/// </summary>
	internal class LexicalStateDeserializationData {
		internal Color            ChildLanguageBackColor = Color.Empty;
		internal string           ChildLanguageReference;
		internal StringCollection ChildStateKeys         = new StringCollection();
		internal string           StyleKey;
	}

	/// <summary>
	/// Holds the keys the loader reads for a <see cref="LexicalPatternGroup" />.
	/// </summary>
	internal class LexicalPatternGroupDeserializationData {
		internal string EndBracketKey;
		internal string ScopeType;
		internal string StartBracketKey;
		internal string StyleKey;
	}

	/// <summary>
	/// Holds what the loader reads for a <see cref="LexicalScope" /> and its state transition.
	/// </summary>
	internal class LexicalScopeDeserializationData {
		internal bool                BracketHighlight;
		internal Color               ChildLanguageBackColor = Color.Empty;
		internal string              ChildLanguageReference;
		internal string              StateKey;
		internal LexicalPatternGroup TransitionPatternGroup;
	}

	/// <summary>
	/// Holds the valid state keys the loader reads for a <see cref="Trigger" />.
	/// </summary>
	internal class TriggerDeserializationData {
		internal StringCollection ValidStateKeys = new StringCollection();
	}

	/// <summary>
	/// Holds the keys the loader reads for an <see cref="AutoReplaceTrigger" />.
	/// </summary>
	internal class AutoReplaceTriggerDeserializationData : TriggerDeserializationData {}

	/// <summary>
	/// Holds the keys the loader reads for a <see cref="KeyPressTrigger" />.
	/// </summary>
	internal class KeyPressTriggerDeserializationData : TriggerDeserializationData {}
}
