/*
 * Keeps named configuration objects in an XML file held open as a FileStream, each stored as a
 * SOAP-serialized ConfigData element under a ConfigFile root and named by its key attribute. The
 * constructor writes an empty document when the stream is empty and otherwise loads it. Callers
 * then read or change the ConfigSections table and call Save, which rewrites the whole stream.
 * Elements that fail to deserialize are kept as raw inner XML and written back unchanged, unless a
 * section with the same key has since been put in the table.
 */
using System;
using System.Collections;
using System.Xml;
using System.Runtime.Serialization.Formatters.Soap;
using System.IO;

namespace Norvatro.VB6.Configuration
{
	public class ConfigFile
	{
		/// <summary>
		/// Maps each key to its deserialized object. ConfigSections hands out this same instance,
		/// so changes made through it are what Save writes.
		/// </summary>
		private Hashtable configSections;
		// sections that could not be read, kept as stored so that Save writes them back
		private Hashtable unreadSections = new Hashtable();
		private FileStream configFileStream;

		internal ConfigFile( System.IO.FileStream configFileStream )
		{
			configSections = new Hashtable();
			this.configFileStream = configFileStream;
			if( configFileStream.Length == 0 )
			{
				Save();
				return;
			}
			Load();
		}

		public void Load()
		{
			// open xml file
			XmlDocument configFile = new XmlDocument();
			configFile.XmlResolver = null;
			configFile.Load( configFileStream );

			// read data
			SoapFormatter fmt = new SoapFormatter();
			fmt.AssemblyFormat = System.Runtime.Serialization.Formatters.FormatterAssemblyStyle.Simple;
			// Only ConfigData children of a ConfigFile root are read, and other elements are
			// skipped. A failure on one element affects only that key.
			foreach( XmlElement el in  configFile.SelectNodes( "ConfigFile/ConfigData" ) )
			{
				try
				{
					string key = el.GetAttribute( "key" );
					MemoryStream stream = new MemoryStream();
					StreamWriter writer = new StreamWriter( stream );
					writer.Write( el.InnerXml );
					writer.Flush();
					// Rewinds so that the formatter reads the XML text just written, not from the
					// end of the stream.
					stream.Seek( 0, SeekOrigin.Begin );
					Object o = fmt.Deserialize( stream );
					configSections[key] = o;
					stream.Close();
				}
				catch
				{
					unreadSections[el.GetAttribute( "key" )] = el.InnerXml;
				}
			}
		}

		public void Save()
		{
			// create xmlDocument
			XmlDocument configFile = new XmlDocument();
			XmlElement root = configFile.CreateElement( "ConfigFile" );
			configFile.AppendChild( root );

			// add data to xml document
			foreach( string key in configSections.Keys )
			{
				MemoryStream stream = new MemoryStream();
				SoapFormatter fmt = new SoapFormatter();
				fmt.AssemblyFormat = System.Runtime.Serialization.Formatters.FormatterAssemblyStyle.Simple;

				Object o = configSections[key];
				fmt.Serialize( stream, o );
				stream.Flush();

				XmlElement data = configFile.CreateElement( "ConfigData" );
				data.SetAttribute( "key", key );
				root.AppendChild( data );

				// create the attribute by using a reader on our stream
				stream.Seek( 0, SeekOrigin.Begin );
				StreamReader reader = new StreamReader( stream );
				// The SOAP text becomes the element's child markup, and Load reads it back through
				// InnerXml.
				data.InnerXml = reader.ReadToEnd();
				reader.Close();
				stream.Close();

			}

			foreach( string key in unreadSections.Keys )
			{
				// A key present in both tables is written once, from the live object.
				if( configSections.ContainsKey( key ) )
					continue;
				XmlElement data = configFile.CreateElement( "ConfigData" );
				data.SetAttribute( "key", key );
				root.AppendChild( data );
				data.InnerXml = (string) unreadSections[key];
			}

			// Truncating before writing stops old bytes from trailing a shorter new document.
			configFileStream.Seek( 0, SeekOrigin.Begin );
			configFileStream.SetLength( 0 );
			configFile.Save( configFileStream );
		}

		public Hashtable ConfigSections
		{
			get { return configSections; }
		}


	}
}
