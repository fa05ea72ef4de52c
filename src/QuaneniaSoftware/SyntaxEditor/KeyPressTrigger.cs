namespace QuaneniaSoftware.SyntaxEditor {
	/// <summary>
	/// Represents a trigger that fires when a character is typed.
	/// </summary>
	public class KeyPressTrigger : Trigger {
		private bool allowInReadOnlyMode;
		private char character;

		/// <summary>
		/// Initializes a new instance of the <see cref="KeyPressTrigger" /> class.
		/// </summary>
		/// <param name="key">A unique string identifying the object.</param>
		/// <param name="allowInReadOnlyMode">Whether the trigger fires in read-only mode.</param>
		/// <param name="character">The character that fires the trigger.</param>
		public KeyPressTrigger(string key, bool allowInReadOnlyMode, char character) : base(key) {
			this.allowInReadOnlyMode = allowInReadOnlyMode;
			this.character           = character;
		}

		/// <summary>
		/// Gets whether the trigger fires in read-only mode.
		/// </summary>
		public bool AllowInReadOnlyMode {
			get {
				return allowInReadOnlyMode;
			}
		}

		/// <summary>
		/// Gets the character that fires the trigger.
		/// </summary>
		public char Character {
			get {
				return character;
			}
		}
	}
}
