using System.Data.SqlClient;
using Zenlelix.Products.Domain.Data;

namespace Zenlelix.IdupeFinder.Application.Setup
{
	/// <summary>
	/// SQL Server connections to the database iMerge signed in to.
	/// </summary>
	public class ConnectionProvider : IConnectionProvider
	{
		public CConnection GetItem()
		{
			return new CConnection {ConnectionType = typeof(SqlConnection), ConnectionString = Imerge.ConnectionString};
		}
	}
}
