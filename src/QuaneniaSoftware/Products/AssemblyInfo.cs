namespace QuaneniaSoftware.Products
{
	using System;

	/// <summary>
	/// Represents build information on a product assembly.
	/// </summary>
	public abstract class AssemblyInfo
	{
		/// <summary>
		/// Gets a globally-unique identifier for the assembly/product.
		/// </summary>
		public abstract string ProductCode { get; }

		/// <summary>
		/// Gets the license type of the product.
		/// </summary>
		public abstract AssemblyLicenseType LicenseType { get; }

		/// <summary>
		/// Gets an array of files that can be redistributed.
		/// </summary>
		public abstract string[] RedistributableFiles { get; }

		/// <summary>
		/// Gets an array of the public component types defined in the assembly.
		/// </summary>
		public abstract Type[] Components { get; }
	}
}
