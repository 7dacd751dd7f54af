/*
 * Dual COM interface, fixed by its GUID, with one method that returns a string array.
 */
using System.Runtime.InteropServices;

namespace Norvatro.Common.Interop
{
	[Guid("5b0e8d2f-6c1a-4a57-9e43-1d7f0b2c8a61"), InterfaceType(ComInterfaceType.InterfaceIsDual), ComVisible(true)]
	public interface IDrawing
	{
		string[] DecoupeImage(int width, int height, string fileName);
	}
}
