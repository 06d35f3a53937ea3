namespace Zenlelix.IdupeFinder.Application.Setup
{
	/// <summary>
	/// What iMerge hands the Duplicate Finder when it hosts it: the iMIS database it signed in to.
	/// </summary>
	public static class Imerge
	{
		public static string ConnectionString { get; set; }
	}
}
