using QuaneniaSoftware.ComponentModel;

namespace QuaneniaSoftware.SyntaxEditor {
	/// <summary>
	/// Represents a collection of <see cref="LexicalPatternGroup" /> items.
	/// </summary>
	public class LexicalPatternGroupCollection : KeyedLogicalTreeNodeCollection {

		/// <summary>
		/// Initializes a new instance of the <see cref="LexicalPatternGroupCollection" /> class.
		/// </summary>
		/// <param name="owner">The <see cref="ILogicalTreeNode" /> that owns the collection.</param>
		public LexicalPatternGroupCollection(ILogicalTreeNode owner) : base(owner) {}

		/// <summary>
		/// Adds an instance of <see cref="LexicalPatternGroup" /> to the end of the collection.
		/// </summary>
		/// <param name="value">The item to add.</param>
		/// <returns>The index of the item in the collection.</returns>
		public int Add(LexicalPatternGroup value) {
			int index = Count;
			InsertCore(index, value);
			return index;
		}

		/// <summary>
		/// Occurs after an object has been added to the collection.
		/// </summary>
		/// <param name="index">The index where the item exists in the collection.</param>
		/// <param name="value">The value of the item.</param>
		protected override void OnObjectAdded(int index, ILogicalTreeNode value) {
			base.OnObjectAdded(index, value);
			((LexicalPatternGroup)value).LexicalState = (LexicalState)OwnerCore;
		}
	}
}
