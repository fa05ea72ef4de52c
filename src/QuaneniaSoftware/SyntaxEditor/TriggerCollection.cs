using QuaneniaSoftware.ComponentModel;

namespace QuaneniaSoftware.SyntaxEditor {
	/// <summary>
	/// Represents a collection of <see cref="Trigger" /> items.
	/// </summary>
	public class TriggerCollection : KeyedLogicalTreeNodeCollection {

		/// <summary>
		/// Initializes a new instance of the <see cref="TriggerCollection" /> class.
		/// </summary>
		/// <param name="owner">The <see cref="ILogicalTreeNode" /> that owns the collection.</param>
		public TriggerCollection(ILogicalTreeNode owner) : base(owner) {}

		/// <summary>
		/// Adds an instance of <see cref="Trigger" /> to the end of the collection.
		/// </summary>
		/// <param name="value">The item to add.</param>
		/// <returns>The index of the item in the collection.</returns>
		public int Add(Trigger value) {
			int index = Count;
			InsertCore(index, value);
			return index;
		}
	}
}
