using System;
using System.Runtime.InteropServices;

namespace SoundForge
{
	/// <summary>
	/// Summary description for ISfCDDiscTOC.
	/// </summary>
	[Guid("00000017-1008-11d9-9669-00C04F68BE44")]
	[ComVisible(true)]
	[InterfaceType(ComInterfaceType.InterfaceIsDual)]
	public interface ISfCDDiscTOC
	{
		// gets the track by index
		SfCDDiscTrack this[int index] { get;}

		// gets the number of tracks
		UInt32 TrackCount { get;}

		// gets the length of the disc
		long Length { get;}

		// this is the DiscID
		UInt32 DiscID { get;}

		// if this disc is a data disc
		bool HasData { get;}

		// if this disc is an audio disc
		bool HasAudio { get;}

		// returns the track index for first track
		UInt32 FirstTrackIndex{ get;}

		// returns the track index for last track
		UInt32 LastTrackIndex { get;}

		// gets the lead-out
		UInt32 LeadOut { get;}

		// returns the UPC code
		string UPCCode { get;}

		// creates a SfAudioMarkerList of the tracks
		SfAudioMarkerList MarkerList();
    };
}
