using QuaneniaSoftware.ComponentModel;

namespace QuaneniaSoftware.SyntaxEditor {
	/// <summary>
	/// Represents a collection of <see cref="LexicalMacro" /> items.
	/// </summary>
	public class LexicalMacroCollection : KeyedLogicalTreeNodeCollection {

		/// <summary>
		/// Initializes a new instance of the <see cref="LexicalMacroCollection" /> class.
		/// </summary>
		/// <param name="owner">The <see cref="ILogicalTreeNode" /> that owns the collection.</param>
		public LexicalMacroCollection(ILogicalTreeNode owner) : base(owner) {}

		/// <summary>
		/// Adds an instance of <see cref="LexicalMacro" /> to the end of the collection.
		/// </summary>
		/// <param name="value">The item to add.</param>
		/// <returns>The index of the item in the collection.</returns>
		public int Add(LexicalMacro value) {
			int index = Count;
			InsertCore(index, value);
			return index;
		}
	}
}
