/*
 * Keeps three values, fixed when the object is built, that an OutliningNode hands out through its
 * ParseData property.
 */
namespace QuaneniaSoftware.SyntaxEditor {
	/// <summary>
	/// The parse information of an <see cref="OutliningNode" /> that automatic outlining makes.
	/// </summary>
	internal class OutliningNodeParseData : IOutliningNodeParseData {
		private bool   indicatorVisible;
		private bool   isLanguageTransition;
		private string key;

		/// <summary>
		/// Internal, so only code in this assembly can create this data, and no setter changes it
		/// afterward.
		/// </summary>
		internal OutliningNodeParseData(string key, bool indicatorVisible, bool isLanguageTransition) {
			this.key                  = key;
			this.indicatorVisible     = indicatorVisible;
			this.isLanguageTransition = isLanguageTransition;
		}

		public bool IndicatorVisible {
			get {
				return indicatorVisible;
			}
		}

		public bool IsLanguageTransition {
			get {
				return isLanguageTransition;
			}
		}

		public string Key {
			get {
				return key;
			}
		}
	}
}
