namespace QuaneniaSoftware.SyntaxEditor {
	/// <summary>
	/// Represents a trigger that auto-replaces text when one of its characters is typed.
	/// </summary>
	public class AutoReplaceTrigger : Trigger {
		private bool      allowGlobalLookup = true;
		private CharClass characters;

		/// <summary>
		/// Initializes a new instance of the <see cref="AutoReplaceTrigger" /> class.
		/// </summary>
		/// <param name="key">A unique string identifying the object.</param>
		/// <param name="characters">The characters that fire the trigger.</param>
		public AutoReplaceTrigger(string key, CharClass characters) : base(key) {
			this.characters = characters;
		}

		/// <summary>
		/// Gets or sets whether the trigger may look up replacements globally.
		/// </summary>
		public bool AllowGlobalLookup {
			get {
				return allowGlobalLookup;
			}
			set {
				allowGlobalLookup = value;
			}
		}

		/// <summary>
		/// Gets the characters that fire the trigger.
		/// </summary>
		public CharClass Characters {
			get {
				return characters;
			}
		}
	}
}
