/*
 * Parses a semicolon-separated key=value connection string into host, user, password, database and
 * port, and formats those fields back into a connection string. A dsn key instead loads all five
 * fields from the ODBC data source of that name in the local machine registry. Parts are applied
 * in order, so a later key overrides an earlier one, including fields set from a DSN.
 */
using System;
using System.Collections;
using Microsoft.Win32;

namespace MySql.Data.MySqlClient
{
	public class MySqlConnectionString
	{
		/// <summary>
		/// Each value is a single bit, so options can be OR-ed together.
		/// </summary>
		public enum Options 
		{
			NumberOfFoundRows = 2,
			NoShema = 16,
			Compress = 32,
			OdbcCompatibility = 64,
			LocalFiles = 128,
			IgnoreSpace = 256,
			Interactive = 1024,
			MultiStatements = 0x10000,
			MultiResults = 0x20000
		}

		private string host;
		private string user;
		private string password;
		private string database;
		private uint port = 3306;

		public MySqlConnectionString()
		{
		}

		public MySqlConnectionString(string connectionString)
			: this()
		{
			parse( connectionString );
		}

		private void parse( string connectionString )
		{
			ArrayList parts = new ArrayList();
			int cur = 0;
			bool inString = false;

			for( int i=0; i < connectionString.Length; i++ )
			{
				char c = connectionString[i];
				// Semicolons inside single quotes do not split parts. For example,
				// password='a;b';user=x gives the parts password='a;b' and user=x.
				if( c == '\'' )
					inString = ! inString;
				if( ! inString && c == ';' )
				{
					parts.Add( connectionString.Substring(cur, i-cur) );
					cur = i+1;
				}
			}
			// Adds the text after the last semicolon. A trailing semicolon leaves nothing, so no
			// empty part is added.
			if( cur < connectionString.Length )
				parts.Add( connectionString.Substring(cur) );

			foreach( string s in parts )
				processConnectionStringPart(s);
		}

		private void processConnectionStringPart( string part )
		{
			// Splitting only at the first = keeps any later = inside the value. Keys are matched
			// trimmed and case-insensitively, and unknown keys are ignored.
			string[] pieces = part.Split( new char[]{'='}, 2 );

			switch( pieces[0].Trim().ToLower() )
			{
				case "dsn": 
					initFromDsn( unescapeString(pieces[1]) );
					break;
				case "user":
				case "user id":
					User = unescapeString(pieces[1]);
					break;
				case "host":
				case "server":
					Host = unescapeString(pieces[1]);
					break;
				case "port":
					Port = UInt32.Parse( unescapeString(pieces[1]) );
					break;
				case "password":
				case "pwd":
					Password = unescapeString(pieces[1]);
					break;
				case "database":
				case "initial catalog":
					Database = unescapeString(pieces[1]);
					break;
			}
		}

		private string unescapeString( string s )
		{
			s = s.Trim();
			// A value starting with a quote loses its first and last characters, so 'a;b' becomes
			// a;b.
			if( s.IndexOf("'") == 0)
				return  s.Substring( 1, s.Length-2 );
			return s;
		}

		/// <summary>
		/// Every field is overwritten. Values missing from the DSN become empty strings, and a
		/// missing or zero port becomes 3306.
		/// </summary>
		private void initFromDsn( string dsn )
		{
			Host = GetDSNHostName( dsn );
			Database = GetDSNDatabase( dsn );
			Port = GetDSNPort( dsn );
			Password = GetDSNPassword( dsn );
			User  = GetDSNUser( dsn );
		}

		private RegistryKey dsnKey( string dsn )
		{
 			return Registry.LocalMachine.OpenSubKey(@"SOFTWARE\ODBC\ODBC.INI\" + dsn);
		}

		/// <summary>
		/// Returns an empty string when either the DSN key or the named value does not exist.
		/// </summary>
		private string dsnValue( string dsn, string name )
		{
			using( RegistryKey key = dsnKey(dsn) )
			{
				if( key == null )
					return "";
				object val = key.GetValue( name );
				return val == null ? "" : val.ToString();
			}
		}

		private string GetDSNHostName( string dsn ) 
		{
			return dsnValue( dsn, "Server" );
		}

		private string GetDSNDatabase( string dsn ) 
		{
			return dsnValue( dsn, "Database" );
		}

		private uint GetDSNPort( string dsn )
		{
			string port = dsnValue( dsn, "Port" );
			if( port != "" && port != "0" )
				return UInt32.Parse( port );
			return 3306;
		}

		private string GetDSNPassword( string dsn ) 
		{
			return dsnValue( dsn, "Password" );
		}

		private string GetDSNUser( string dsn ) 
		{
			return dsnValue( dsn, "User" );
		}

		public string Host
		{
			get { return host; }
			set { host = value; }
		}

		public string User
		{
			get { return user; }
			set { user = value; }
		}

		public string Password
		{
			get { return password; }
			set { password = value; }
		}

		public string Database
		{
			get { 
				return database; 
			}
			set { database = value; }
		}

		public uint Port
		{
			// A stored port of 0 is reported as 3306.
			get { 
				if( port == 0 )
					return 3306;
				return port; }
			set { port = value; }
		}

		public override string ToString()
		{
			return ConnectionString;
		}

		public string ConnectionString
		{
			// compress=true is always appended. Parsing this string back ignores it, because
			// compress is not a handled key.
			get { return String.Format( "User ID={0};host={1};port={2};password={3};initial catalog={4};compress=true;", 
											User, Host, Port, Password, Database ); }
			set { parse( value ); }
		}
	}
}
