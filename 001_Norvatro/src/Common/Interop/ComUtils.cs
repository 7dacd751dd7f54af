using System;
using Microsoft.Win32;

namespace Norvatro.Common.Interop
{
	/// <summary>
	/// Registration hooks of the COM classes ([ComRegisterFunction] / [ComUnregisterFunction]):
	/// marks the class's CLSID key as programmable for the VB6 host, and removes the mark.
	/// </summary>
	public static class ComUtils
	{
		static string ProgrammableKey(Type t)
		{
			return @"CLSID\{" + t.GUID.ToString().ToUpper() + @"}\Programmable";
		}

		public static void ComRegister(Type t)
		{
			Registry.ClassesRoot.CreateSubKey(ProgrammableKey(t)).Close();
		}

		public static void ComUnregister(Type t)
		{
			Registry.ClassesRoot.DeleteSubKey(ProgrammableKey(t), false);
		}
	}
}
