namespace QuaneniaSoftware.SyntaxEditor {
	/// <summary>
	/// Represents the method that will handle an event of a <see cref="SyntaxLanguage" />.
	/// </summary>
	/// <param name="sender">The source of the event.</param>
	/// <param name="e">A <see cref="SyntaxLanguageEventArgs" /> that contains the event data.</param>
	public delegate void SyntaxLanguageEventHandler(object sender, SyntaxLanguageEventArgs e);
}
