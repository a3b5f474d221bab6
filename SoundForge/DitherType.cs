/*
 * Dither kinds, numbered 0 to 5, passed to ISfFileHost.DoConvertSampleType.
 */
using System;
using System.Runtime.InteropServices;

namespace SoundForge
{
	/// <summary>
	/// Summary description for DitherType.
	/// </summary>
	[Guid("10000020-1008-11d9-9669-00C04F68BE44")]
	[ComVisible(true)]
	public enum DitherType
	{
		/// <summary>
		/// Zero selects no dither, and each other value names one dither kind.
		/// </summary>
		None              = 0,

		Half              = 1,
		Rectangular       = 2,
		Triangular        = 3,
		HighpassTriangular= 4,
		Gaussian          = 5
	}
}
