namespace QuaneniaSoftware.SyntaxEditor {
	/// <summary>
	/// Represents the method that will handle an auto-replace event.
	/// </summary>
	/// <param name="sender">The source of the event.</param>
	/// <param name="e">An <see cref="AutoReplaceEventArgs" /> that contains the event data.</param>
	public delegate void AutoReplaceEventHandler(object sender, AutoReplaceEventArgs e);
}
