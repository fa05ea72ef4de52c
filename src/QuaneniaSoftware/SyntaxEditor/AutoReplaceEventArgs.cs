using System;

namespace QuaneniaSoftware.SyntaxEditor {
	/// <summary>
	/// Provides data for an auto-replace event.
	/// </summary>
	public class AutoReplaceEventArgs : EventArgs {}
}
