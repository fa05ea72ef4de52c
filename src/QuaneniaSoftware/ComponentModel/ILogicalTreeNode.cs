namespace QuaneniaSoftware.ComponentModel {
	/// <summary>
	/// Represents a node of a logical tree, such as an item of a <see cref="KeyedLogicalTreeNodeCollection" />.
	/// </summary>
	public interface ILogicalTreeNode {}
}
