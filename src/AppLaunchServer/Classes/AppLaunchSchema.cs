/*
 * Declares an empty public class holding an empty private nested class.
 */
namespace AppLaunchServer.Classes
{
	public class AppLaunchSchema
	{
		public AppLaunchSchema()
		{
		}

		private class DBAppsDataTable
		{
			public DBAppsDataTable()
			{
			}
		}
	}
}
