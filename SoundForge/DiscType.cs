/*
 * Bit flags describing the disc in a drive, read from ISfCDDrive.DiscType.
 */
using System;
using System.Runtime.InteropServices;

namespace SoundForge
{
	/// <summary>
	/// Summary description for DiscType.
	/// </summary>
	[Guid("10000009-1008-11d9-9669-00C04F68BE44")]
	[ComVisible(true)]
	[Flags]
	public enum DiscType
	{
		None			= 0x0000,

		/// <summary>
		/// Bits combine, so a disc holding both audio and data reports Audio | Data = 0x0003.
		/// </summary>
		Audio			= 0x0001,
		Data			= 0x0002,

		Recordable		= 0x0004,
		Eraseable		= 0x0008
	}
}
