using System;
using System.IO;

namespace Norvatro.Common
{
	/// <summary>
	/// Folders shared by every program of the machine.
	/// </summary>
	public static class LocalSettings
	{
		/// <summary>
		/// The folder of the configuration common to all users: Norvatro Solution under the common application data
		/// (LoggerConfig writes its Logs\Devices there, LogsManager.GetLogsPathFromDomaine(Device) reads them back).
		/// </summary>
		public static string CommonConfigFileFolder
		{
			get
			{
				return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Norvatro Solution");
			}
		}
	}
}
