namespace QuaneniaSoftware.Products
{
	/// <summary>
	/// The base class of the resources of a product assembly.
	/// </summary>
	public abstract class Resources
	{
	}
}
