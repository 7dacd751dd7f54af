using System.Data;
using System.Data.Common;

namespace Norvatro.Data
{
	/// <summary>
	/// Gives the connections, adapters and commands of one database.
	/// </summary>
	public interface IDataSource
	{
		IDbConnection CreateConnection();
		DbDataAdapter CreateDataAdapter(string selectCommandText, IDbConnection connection);
		IDbCommand CreateCommand(string commandText, IDbConnection connection);
	}
}
