using System;

namespace QuaneniaSoftware.SyntaxEditor {
	/// <summary>
	/// Provides data for an event of a <see cref="SyntaxLanguage" />.
	/// </summary>
	public class SyntaxLanguageEventArgs : EventArgs {}
}
