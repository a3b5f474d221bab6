/*
 * Tells the ISfDataWnd scroll calls where in the view a position should land, or to leave the view
 * where it is.
 */
using System;
using System.Runtime.InteropServices;


namespace SoundForge
{
	/// <summary>
	/// Summary description for DataWndScrollTo.
	/// </summary>
	[Guid("10000015-1008-11d9-9669-00C04F68BE44")]
	[Flags]
	[ComVisible(true)]
	public enum DataWndScrollTo
	{
		NoMove             = 0,

		/// <summary>
		/// Values 1 to 3 form the nearest-placement group.
		/// </summary>
		NearestEdge        = 1,
		Nearest            = 2,
		NearestQuarter     = 3,

		/// <summary>
		/// Values 8 to 14 pick a fixed spot from left edge to right edge, with Center at 11.
		/// </summary>
		LeftEdge           = 8,
		Leftish            = 9,
		LeftQuarter        = 10,
		Center             = 11,
		RightQuarter       = 12,
		Rightish           = 13,
		RightEdge          = 14
	}
}
