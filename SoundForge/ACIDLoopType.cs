using System;
using System.Runtime.InteropServices;

namespace SoundForge
{
	/// <summary>
	/// Summary description for ACIDLoopType.
	/// </summary>
	[Guid("10000008-1008-11d9-9669-00C04F68BE44")]
	[ComVisible(true)]
	public enum ACIDLoopType
	{
		/// <summary>
		/// Minus one marks a file without loop info; the real loop kinds start at zero.
		/// </summary>
		None     = -1,

		Loop     = 0,
		Oneshot  = 1,
		Beatmap  = 2
	}
}
