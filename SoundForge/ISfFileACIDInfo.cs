/*
 * ACID loop metadata of a file, read and replaced through ISfFileHost.ACID. It has no
 * InterfaceType attribute, so it is exposed as dual.
 */
using System;
using System.Runtime.InteropServices;

namespace SoundForge
{
	/// <summary>
	/// Summary description for ISfFileACIDInfo.
	/// </summary>
	[Guid("00000021-1008-11d9-9669-00C04F68BE44")]
	[ComVisible(true)]
	public interface ISfFileACIDInfo
	{
		/// <summary>
		/// None (-1) marks a file with no loop type.
		/// </summary>
		ACIDLoopType Type { get; set;}
		uint BeatCount { get; set; }
		long DownbeatPosition { get; set; }
		byte RootNote { get; set; }
		bool IsPitched { get; set; }
		double Tempo { get; set; }
		ushort BeatsPerMeasure { get; set; }
		ushort BeatValue { get; set; }
    };
}
