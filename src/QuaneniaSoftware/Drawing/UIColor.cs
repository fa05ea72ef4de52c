using System.Drawing;

namespace QuaneniaSoftware.Drawing {
	/// <summary>
	/// Represents a color given in web form, such as <c>#RRGGBB</c> or a color name.
	/// </summary>
	public class UIColor {
		private Color color;

		private UIColor(Color color) {
			this.color = color;
		}

		/// <summary>
		/// Creates a <see cref="UIColor" /> from a web color.
		/// </summary>
		/// <param name="webColor">A <c>#RRGGBB</c> value or a color name.</param>
		/// <returns>The <see cref="UIColor" /> for the web color.</returns>
		public static UIColor FromWebColor(string webColor) {
			return new UIColor(ColorTranslator.FromHtml(webColor));
		}

		/// <summary>
		/// Returns the <see cref="Color" /> of the object.
		/// </summary>
		/// <returns>The <see cref="Color" /> of the object.</returns>
		public Color ToColor() {
			return color;
		}
	}
}
