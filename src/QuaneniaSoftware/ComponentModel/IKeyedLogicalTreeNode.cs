namespace QuaneniaSoftware.ComponentModel {
	/// <summary>
	/// Represents a logical tree node that is identified by a key.
	/// </summary>
	public interface IKeyedLogicalTreeNode : ILogicalTreeNode {

		/// <summary>
		/// Gets the unique string identifying the object.
		/// </summary>
		string Key { get; }
	}
}
