namespace QuaneniaSoftware.Products
{
	/// <summary>
	/// Specifies the license type of a product assembly.
	/// </summary>
	public enum AssemblyLicenseType
	{
		/// <summary>
		/// The product is licensed with its source code.
		/// </summary>
		Source
	}
}
