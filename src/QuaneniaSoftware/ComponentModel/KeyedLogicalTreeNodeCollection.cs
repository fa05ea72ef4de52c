using System.Collections;

namespace QuaneniaSoftware.ComponentModel {
	/// <summary>
	/// Represents a collection of <see cref="ILogicalTreeNode" /> items that can be found by key.
	/// </summary>
	public abstract class KeyedLogicalTreeNodeCollection : IEnumerable {
		private ArrayList        innerList = new ArrayList();
		private ILogicalTreeNode owner;

		/// <summary>
		/// Initializes a new instance of the <see cref="KeyedLogicalTreeNodeCollection" /> class.
		/// </summary>
		/// <param name="owner">The <see cref="ILogicalTreeNode" /> that owns the collection.</param>
		protected KeyedLogicalTreeNodeCollection(ILogicalTreeNode owner) {
			this.owner = owner;
		}

		/// <summary>
		/// Determines whether the collection contains an item with the specified key.
		/// </summary>
		/// <param name="key">The key to look for.</param>
		/// <returns><b>true</b> if an item has the key; otherwise, <b>false</b>.</returns>
		public bool Contains(string key) {
			return (IndexOf(key) != -1);
		}

		/// <summary>
		/// Returns an enumerator that iterates through the collection.
		/// </summary>
		public IEnumerator GetEnumerator() {
			return innerList.GetEnumerator();
		}

		/// <summary>
		/// Returns the index of the item with the specified key.
		/// </summary>
		/// <param name="key">The key to look for.</param>
		/// <returns>The index of the first item with the key, or -1 when none has it.</returns>
		public int IndexOf(string key) {
			for (int i = 0; i < innerList.Count; i++) {
				IKeyedLogicalTreeNode node = innerList[i] as IKeyedLogicalTreeNode;
				if ((node != null) && (node.Key == key))
					return i;
			}
			return -1;
		}

		/// <summary>
		/// Returns the index of the specified item.
		/// </summary>
		/// <param name="value">The item to look for.</param>
		/// <returns>The index of the item, or -1 when it is not in the collection.</returns>
		public int IndexOf(ILogicalTreeNode value) {
			return innerList.IndexOf(value);
		}

		/// <summary>
		/// Inserts an item into the collection.
		/// </summary>
		/// <param name="index">The index at which the item is inserted.</param>
		/// <param name="value">The item to insert.</param>
		protected void InsertCore(int index, ILogicalTreeNode value) {
			innerList.Insert(index, value);
			OnObjectAdded(index, value);
		}

		/// <summary>
		/// Occurs after an object has been added to the collection.
		/// </summary>
		/// <param name="index">The index where the item exists in the collection.</param>
		/// <param name="value">The value of the item.</param>
		protected virtual void OnObjectAdded(int index, ILogicalTreeNode value) {}

		/////////////////////////////////////////////////////////////////////////////////////////////////////////////////

		/// <summary>
		/// Gets the number of items in the collection.
		/// </summary>
		public int Count {
			get {
				return innerList.Count;
			}
		}

		/// <summary>
		/// Gets the list that holds the items.
		/// </summary>
		protected ArrayList InnerList {
			get {
				return innerList;
			}
		}

		/// <summary>
		/// Gets the <see cref="ILogicalTreeNode" /> that owns the collection.
		/// </summary>
		protected ILogicalTreeNode OwnerCore {
			get {
				return owner;
			}
		}
	}
}
