/*
 * Converts between sample positions, seconds and formatted text, using SampleRate, FrameRate and
 * the music settings as the basis.
 */
using System;
using System.Runtime.InteropServices;

namespace SoundForge
{
	/// <summary>
	/// Summary description for ISfPositionFormatter.
	/// </summary>
	[Guid("00000007-1008-11d9-9669-00C04F68BE44")]
	[ComVisible(true)]
	[InterfaceType(ComInterfaceType.InterfaceIsDual)]
	public interface ISfPositionFormatter
	{
		uint SampleRate{get;set;}
		double FrameRate{get;set;}
		/// <summary>
		/// Tempo, beats per measure, beat value and ticks per beat together set the grid for
		/// musical formats.
		/// </summary>
		double MusicTempo{get;set;}
		ushort MusicBeatsPerMeasure{get;set;}
		ushort MusicBeatValue{get;set;}
		uint MusicTicksPerBeat{get;set;}
		double PositionToTime(long ccPos);
		long TimeToPosition(double sec);
		PositionFormatType Default{get;set;}
		/// <summary>
		/// This overload takes no format argument, and Default holds the stored format.
		/// </summary>
		string Format(long ccPos);
		string Format(PositionFormatType eFormat, long ccPos);
		string Format(PositionFormatType eFormat, long ccPos, bool fTruncate);
		long ParsePosition(string strPos);
		long ParsePosition(string strPos, PositionFormatType eFormat);
		double ParseTime(string strPos);
		double ParseTime(string strTime, PositionFormatType eFormat);
	}
}
