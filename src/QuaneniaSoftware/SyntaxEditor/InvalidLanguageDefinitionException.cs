using System;

namespace QuaneniaSoftware.SyntaxEditor {
	/// <summary>
	/// The exception that is thrown when a language definition is not valid.
	/// </summary>
	public class InvalidLanguageDefinitionException : ApplicationException {

		/// <summary>
		/// Initializes a new instance of the <see cref="InvalidLanguageDefinitionException" /> class.
		/// </summary>
		/// <param name="message">The message that describes the error.</param>
		public InvalidLanguageDefinitionException(string message) : base(message) {}
	}
}
