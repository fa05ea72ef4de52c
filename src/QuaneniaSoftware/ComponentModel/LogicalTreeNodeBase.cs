using System;

namespace QuaneniaSoftware.ComponentModel {
	/// <summary>
	/// Provides the base implementation of a logical tree node.
	/// </summary>
	public abstract class LogicalTreeNodeBase : ILogicalTreeNode, IDisposable {

		/// <summary>
		/// Releases all resources used by the object.
		/// </summary>
		public void Dispose() {
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Releases the unmanaged resources used by the object, and may optionally release the managed resources.
		/// </summary>
		/// <param name="disposing"><b>true</b> to release both managed and unmanaged resources; <b>false</b> to release only unmanaged resources.</param>
		protected virtual void Dispose(bool disposing) {}
	}
}
