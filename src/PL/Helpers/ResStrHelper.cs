/*
 * Looks up resource strings by key through one shared ResourceManager over the assembly's
 * Quest.DataCompare.PL.Helpers.Strings resources.
 */
namespace Quest.DataCompare.PL.Helpers
{
	using System.Resources;

	/// <summary>
	/// Strings of the resources (Strings.resx).
	/// </summary>
	public static class ResStrHelper
	{
		private static ResourceManager s_resManager = new ResourceManager("Quest.DataCompare.PL.Helpers.Strings", typeof(ResStrHelper).Assembly);

		public static string GetResString(string key)
		{
			return s_resManager.GetString(key);
		}
	}
}
