using System;
using System.Runtime.InteropServices;

namespace SoundForge
{
	/// <summary>
	/// Summary description for ISfCDDrive.
	/// </summary>
	[Guid("00000019-1008-11d9-9669-00C04F68BE44")]
	[ComVisible(true)]
	[InterfaceType(ComInterfaceType.InterfaceIsDual)]
	public interface ISfCDDrive
	{
		// gets the drive letter
		string Letter {get;}

		// gets the DiscType flags
		DiscType DiscType {get;}

		// returns the Table of Contents object for this disc
		ISfCDDiscTOC DiscTOC {get;}

		// gets marker list of the tracks for the disc in the drive
		SfAudioMarkerList Tracks {get;}

		// extracts the region passed and returns a file host for the resultant file
		ISfFileHost ExtractAudio
			(
				string pszTitle,
				long ccStart,
				long ccLength,
				uint uSpeed
			);

		// eject the disc in the drive
		void Eject(bool fOpenTray);

		// gets the DiscID for the disc in the drive
		UInt32 DiscID{get;}
	};
}
