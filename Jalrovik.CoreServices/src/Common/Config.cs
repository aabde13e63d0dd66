/*
 * Keeps one process-wide OEM flag; the Oem property and SetOemFlag both write the same static
 * field.
 */
namespace Fenvevo.Core.Common
{
	/// <summary>
	/// Config class.
	/// </summary>
	public class Config
	{
		private static bool oem;

		public static bool Oem
		{
			get
			{
				return oem;
			}
			set
			{
				oem = value;
			}
		}

		public static void SetOemFlag(bool oem)
		{
			Config.oem = oem;
		}
	}
}
