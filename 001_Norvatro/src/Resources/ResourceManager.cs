/*
 * Extends the framework resource manager with formatted string lookup and direct access to the
 * manifest resource streams of the assembly it was built for.
 */
using System;
using System.IO;
using System.Reflection;
using System.Resources;

namespace Norvatro.Resources
{
	/// <summary>
	/// Summary description for ResourceManager.
	/// </summary>
	public class ResourceManager : System.Resources.ResourceManager
	{
		private System.Type type;
		private Assembly assembly;

		public ResourceManager(String rootName, Assembly assembly) : base(rootName, assembly)
		{
			this.assembly = assembly;
		}


		public ResourceManager(String rootName, Type type) : this(rootName, type.Assembly)
		{
			this.type = type;
			this.assembly = type.Assembly;
		}
		

		public string GetString(string name, params Object[] formatArgs)
		{
			string s = base.GetString(name);
			// A missing name returns null without formatting; otherwise "{0} rows" with 5 gives "5
			// rows".
			return (s == null) ? s : String.Format(s, formatArgs);
		}


        public static Stream GetStream(string resourceName, Type type)
        {
            // Returns null when the assembly has no resource with that exact manifest name.
            return type.Assembly.GetManifestResourceStream(resourceName);
        }

        public Stream GetStream(string name)
        {
            return assembly.GetManifestResourceStream(name);
        }


	}
}
