using QuaneniaSoftware.ComponentModel;

namespace QuaneniaSoftware.SyntaxEditor {
	/// <summary>
	/// Represents an action of a <see cref="SyntaxLanguage" /> that is valid in some lexical states.
	/// </summary>
	public abstract class Trigger : IKeyedLogicalTreeNode {
		private TriggerDeserializationData deserializationData;
		private string                     key;
		private LexicalStateCollection     validLexicalStates = new LexicalStateCollection(null);

		/// <summary>
		/// Initializes a new instance of the <see cref="Trigger" /> class.
		/// </summary>
		/// <param name="key">A unique string identifying the object.</param>
		protected Trigger(string key) {
			this.key = key;
		}

		internal TriggerDeserializationData GetDeserializationData() {
			return deserializationData;
		}

		internal void SetDeserializationData(TriggerDeserializationData data) {
			deserializationData = data;
		}

		/// <summary>
		/// Gets the unique string identifying the object.
		/// </summary>
		public string Key {
			get {
				return key;
			}
		}

		/// <summary>
		/// Gets the lexical states in which the trigger is valid.
		/// </summary>
		public LexicalStateCollection ValidLexicalStates {
			get {
				return validLexicalStates;
			}
		}
	}
}
