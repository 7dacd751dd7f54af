/*
 * Hands out MySQL connections, data adapters and commands through IDataSource, all built from the
 * single connection string passed to the constructor.
 */
using System;
using System.Data;
using MySql.Data.MySqlClient;
using System.Data.Common;

using Norvatro.Data;

namespace Norvatro.VB6.Data
{
    public class MySqlDataSource:IDataSource
    {
        string connectionString;
        public MySqlDataSource(string connectionString)
        {
            this.connectionString = connectionString;
        }
        #region IDataSource Membres

        public IDbConnection CreateConnection()
        {
            // A "DSN=name" string is turned into MySql.Data's keywords from the ODBC.INI registry key;
            // any other string goes to MySqlConnection as it is.
            if (this.connectionString.TrimStart().StartsWith("DSN=", StringComparison.OrdinalIgnoreCase))
                return new MySqlConnection(new MySqlConnectionString(this.connectionString).ConnectionString);
            return new MySqlConnection(this.connectionString);
        }

        public DbDataAdapter CreateDataAdapter(string selectCommandText, IDbConnection connection)
        {
            // The cast requires a MySqlConnection, such as one returned by CreateConnection. Any
            // other IDbConnection throws InvalidCastException here.
            return new MySqlDataAdapter(selectCommandText, (MySqlConnection)connection);
        }

        public IDbCommand CreateCommand(string commandText, IDbConnection connection)
        {
            // The connection builds the command, so it is already bound to that connection. Only
            // the text is set; parameters, timeout and transaction keep their defaults.
            IDbCommand idbCommand = connection.CreateCommand(); 
            idbCommand.CommandText = commandText;
            return idbCommand;
        }

        #endregion
    }
}
