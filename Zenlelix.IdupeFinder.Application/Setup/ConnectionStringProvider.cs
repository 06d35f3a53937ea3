using Zenlelix.Domain.Data;

namespace Zenlelix.IdupeFinder.Application.Setup
{
	/// <summary>
	/// The connection string iMerge signed in with.
	/// </summary>
	public class ConnectionStringProvider : IConnectionStringProvider
	{
		public string GetItem()
		{
			return Imerge.ConnectionString;
		}
	}
}
