using QuaneniaSoftware.ComponentModel;

namespace QuaneniaSoftware.SyntaxEditor {
	/// <summary>
	/// Represents a collection of <see cref="SyntaxLanguage" /> items.
	/// </summary>
	public class SyntaxLanguageCollection : KeyedLogicalTreeNodeCollection {

		/// <summary>
		/// Initializes a new instance of the <see cref="SyntaxLanguageCollection" /> class.
		/// </summary>
		public SyntaxLanguageCollection() : base(null) {}

		/// <summary>
		/// Adds an instance of <see cref="SyntaxLanguage" /> to the end of the collection.
		/// </summary>
		/// <param name="value">The item to add.</param>
		/// <returns>The index of the item in the collection.</returns>
		public int AddLanguage(SyntaxLanguage value) {
			int index = Count;
			InsertCore(index, value);
			return index;
		}

		/////////////////////////////////////////////////////////////////////////////////////////////////////////////////

		/// <summary>
		/// Gets the <see cref="SyntaxLanguage" /> at the specified index.
		/// </summary>
		[System.Runtime.CompilerServices.IndexerName("Item")]
		public SyntaxLanguage this[int index] {
			get {
				return (SyntaxLanguage)InnerList[index];
			}
		}

		/// <summary>
		/// Gets the <see cref="SyntaxLanguage" /> associated with the specified key.
		/// </summary>
		[System.Runtime.CompilerServices.IndexerName("Item")]
		public SyntaxLanguage this[string key] {
			get {
				int index = IndexOf(key);
				if (index != -1)
					return this[index];
				return null;
			}
		}
	}
}
