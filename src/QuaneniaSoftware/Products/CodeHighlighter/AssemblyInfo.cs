namespace QuaneniaSoftware.Products.CodeHighlighter
{
	using System;

	/// <summary>
	/// Represents build information on this assembly.
	/// </summary>
	public sealed class AssemblyInfo : QuaneniaSoftware.Products.AssemblyInfo
	{
		private AssemblyInfo() {}

		/// <summary>
		/// Gets a globally-unique identifier for this assembly/product.
		/// </summary>
		public override string ProductCode
		{
			get { return "ASwCrH"; }
		}

		/// <summary>
		/// Gets the license type of this product.
		/// </summary>
		public override AssemblyLicenseType LicenseType
		{
			get { return AssemblyLicenseType.Source; }
		}

		/// <summary>
		/// Gets an array of files that can be redistributed.
		/// </summary>
		public override string[] RedistributableFiles
		{
			get
			{
				return new string[] {
						@"Quanenia.SyntaxEditor.Addons.Dynamic.dll",
						@"Infragistics.WebUI.CodeHighlighter.dll" 
					};
			}
		}

		/// <summary>
		/// Gets an array of the public component types defined in this assembly.
		/// </summary>
		public override Type[] Components
		{
			get
			{
				return new Type[] {
						typeof(QuaneniaSoftware.CodeHighlighter.CodeHighlighter),
						typeof(QuaneniaSoftware.CodeHighlighter.CodeHighlighterEngine) };
			}
		}

		/// <summary>
		/// Gets the resources for this assembly/product.
		/// </summary>
		public Resources Resources
		{
			get { return new Resources(); }
		}

		/// <summary>
		/// Returns a new instance of this object.
		/// </summary>
		public static AssemblyInfo Instance
		{
			get { return new AssemblyInfo(); }
		}
	}

	/// <summary>
	/// Contains the resources for this assembly.
	/// </summary>
	public sealed class Resources : QuaneniaSoftware.Products.Resources
	{
		/// <summary>
		/// Initializes a new instance of the Resources class.
		/// </summary>
		internal Resources() {}
	}
}
