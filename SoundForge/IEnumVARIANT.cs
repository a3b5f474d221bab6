/*
 * Managed declaration of the standard COM IEnumVARIANT cursor, returned by the lists' _NewEnum
 * properties for foreach support.
 */
using System;
using System.Runtime.InteropServices;

namespace SoundForge
{
	/// <summary>
	/// Summary description for IEnumVARIANT.
	/// </summary>
	[ComVisible(true)]
	[Guid("00020404-0000-0000-C000-000000000046")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	public interface IEnumVARIANT
	{
		/// <summary>
		/// Hands back a single object through rgvar, not an array.
		/// </summary>
		uint Next(uint celt, out object rgvar);
		void Skip(uint celt);
		void Reset();
		IEnumVARIANT Clone();
	}
}
