using QuaneniaSoftware.ComponentModel;

namespace QuaneniaSoftware.SyntaxEditor {
	/// <summary>
	/// Represents a collection of <see cref="SyntaxLanguageProperty" /> items.
	/// </summary>
	public class SyntaxLanguagePropertyCollection : KeyedLogicalTreeNodeCollection {

		/// <summary>
		/// Initializes a new instance of the <see cref="SyntaxLanguagePropertyCollection" /> class.
		/// </summary>
		/// <param name="owner">The <see cref="ILogicalTreeNode" /> that owns the collection.</param>
		public SyntaxLanguagePropertyCollection(ILogicalTreeNode owner) : base(owner) {}

		/// <summary>
		/// Adds an instance of <see cref="SyntaxLanguageProperty" /> to the end of the collection.
		/// </summary>
		/// <param name="value">The item to add.</param>
		/// <returns>The index of the item in the collection.</returns>
		public int Add(SyntaxLanguageProperty value) {
			int index = Count;
			InsertCore(index, value);
			return index;
		}
	}
}
