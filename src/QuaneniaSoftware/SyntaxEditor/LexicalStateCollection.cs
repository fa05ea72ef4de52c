using QuaneniaSoftware.ComponentModel;

namespace QuaneniaSoftware.SyntaxEditor {
	/// <summary>
	/// Represents a collection of <see cref="LexicalState" /> items.
	/// </summary>
	public class LexicalStateCollection : KeyedLogicalTreeNodeCollection {

		/// <summary>
		/// Initializes a new instance of the <see cref="LexicalStateCollection" /> class.
		/// </summary>
		/// <param name="owner">The <see cref="ILogicalTreeNode" /> that owns the collection.</param>
		public LexicalStateCollection(ILogicalTreeNode owner) : base(owner) {}

		/// <summary>
		/// Adds an instance of <see cref="LexicalState" /> to the end of the collection.
		/// </summary>
		/// <param name="value">The item to add.</param>
		/// <returns>The index of the item in the collection.</returns>
		public int Add(LexicalState value) {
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

			// Only the states of a language belong to it; child and valid state lists just refer to states
			if (OwnerCore is SyntaxLanguage)
				((LexicalState)value).Language = (SyntaxLanguage)OwnerCore;
		}

		/////////////////////////////////////////////////////////////////////////////////////////////////////////////////

		/// <summary>
		/// Gets the <see cref="LexicalState" /> associated with the specified key.
		/// </summary>
		[System.Runtime.CompilerServices.IndexerName("Item")]
		public LexicalState this[string key] {
			get {
				int index = IndexOf(key);
				if (index != -1)
					return (LexicalState)InnerList[index];
				return null;
			}
		}
	}
}
