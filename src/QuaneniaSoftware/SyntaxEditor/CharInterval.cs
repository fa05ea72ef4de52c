namespace QuaneniaSoftware.SyntaxEditor {
	/// <summary>
	/// Represents a range of characters, inclusive at both ends.
	/// </summary>
	public class CharInterval {
		private char end;
		private char start;

		/// <summary>
		/// Initializes a new instance of the <see cref="CharInterval" /> class.
		/// </summary>
		/// <param name="start">The first character of the range.</param>
		/// <param name="end">The last character of the range.</param>
		public CharInterval(char start, char end) {
			this.start = start;
			this.end   = end;
		}

		/// <summary>
		/// Gets or sets the last character of the range.
		/// </summary>
		public char End {
			get {
				return end;
			}
			set {
				end = value;
			}
		}

		/// <summary>
		/// Gets the first character of the range.
		/// </summary>
		public char Start {
			get {
				return start;
			}
		}
	}
}
