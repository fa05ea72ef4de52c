using System.Collections;

namespace QuaneniaSoftware.SyntaxEditor {
	/// <summary>
	/// Represents a set of characters, kept as sorted, non-touching <see cref="CharInterval" /> items.
	/// </summary>
	public class CharClass : IEnumerable {
		private ArrayList intervals = new ArrayList();

		/// <summary>
		/// Adds a character to the set.
		/// </summary>
		/// <param name="ch">The character to add.</param>
		public void Add(char ch) {
			int index = 0;
			while ((index < intervals.Count) && (((CharInterval)intervals[index]).End < ch))
				index++;
			if ((index < intervals.Count) && (((CharInterval)intervals[index]).Start <= ch))
				return;

			// Join the character to the interval that ends just before it, or start a new one
			CharInterval interval;
			if ((index > 0) && (((CharInterval)intervals[index - 1]).End == ch - 1)) {
				interval = (CharInterval)intervals[--index];
				interval.End = ch;
			}
			else {
				interval = new CharInterval(ch, ch);
				intervals.Insert(index, interval);
			}

			// Merge with the next interval when the two now touch
			if ((index + 1 < intervals.Count) && (((CharInterval)intervals[index + 1]).Start == ch + 1)) {
				interval.End = ((CharInterval)intervals[index + 1]).End;
				intervals.RemoveAt(index + 1);
			}
		}

		/// <summary>
		/// Determines whether the set contains a character.
		/// </summary>
		/// <param name="ch">The character to look for.</param>
		/// <returns><b>true</b> if the character is in the set; otherwise, <b>false</b>.</returns>
		public bool Contains(char ch) {
			foreach (CharInterval interval in intervals) {
				if ((interval.Start <= ch) && (ch <= interval.End))
					return true;
			}
			return false;
		}

		/// <summary>
		/// Returns an enumerator over the <see cref="CharInterval" /> items of the set.
		/// </summary>
		public IEnumerator GetEnumerator() {
			return intervals.GetEnumerator();
		}
	}
}
