using System.Resources;
using Jalrovik.CoreServices.Common.Resources;


namespace Fenvevo.Core.Common.Localization
{
	/// <summary>
	/// The singleton instance of the ResourceManager
	/// </summary>
	public class CommonStringResourceManager {

      /// <summary>
      /// Private so the class only serves the static property.
      /// </summary>
      private CommonStringResourceManager()
		{}

	  /// <summary>
	  /// Gets the singleton instance of the ResourceManager.
	  /// </summary>
	  public static ResourceManager StringResourceManager  {
			get {
				return resCommonString;
			}
	  }

		/// <summary>
		/// Built once when the type is first used, so every caller shares one manager over the
		/// CommonStringResource tables.
		/// </summary>
		private static ResourceManager resCommonString = new ResourceManager(typeof(CommonStringResource));
	}
}
