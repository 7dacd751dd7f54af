/*
 * Reads database and remote desktop settings from sat_spec.ini and exposes them as a connection
 * provider. The file is looked for in the HOME directory, or in the parent of the system directory
 * when HOME is empty or null.
 */
using System;
using Norvatro.Configuration;
using Norvatro.Data;
using Norvatro.VB6.Data;

namespace Norvatro.VB6.Configuration
{
	public class SatSpecIni : Norvatro.Common.ConnectionProvider.IConnectionProvider
	{
		IniReader iniReader;

		public SatSpecIni()
		{
			string defaultHome = Convert.ToString( Environment.GetEnvironmentVariable( "HOME" ) );
			if( ( defaultHome == string.Empty ) || ( defaultHome == null ) )
				defaultHome = System.IO.Directory.GetParent( Environment.SystemDirectory ).FullName;
			// The file name is fixed; only the directory changes.
			string sat_specPath = System.IO.Path.Combine( defaultHome, "sat_spec.ini" );

			iniReader = new IniReader( sat_specPath );
		}

		/// <summary>
		/// return null if data source not defined in ini file
		/// </summary>
		public IDataSource DataSource
		{
			get
			{
				string dsn = iniReader.ReadString( "DSN", "dsnBill", "" );
				if( dsn == "" )
					return null;
				return new MySqlDataSource( "DSN=" + dsn );
			}
		}

		public string RemoteDesktopProtocol
		{
			get
			{
				return iniReader.ReadString( "Params", "RemoteDesktopProtocol", "" );
			}
		}
	} // End class

} // End namespace
