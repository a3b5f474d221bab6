using System;
using System.Collections;
using System.Runtime.InteropServices;

namespace SoundForge
{
	/// <summary>
	/// Summary description for ISfFileSummaryInfo.
	/// </summary>
	[Guid("00000006-1008-11d9-9669-00C04F68BE44")]
	[ComVisible(true)]
	[InterfaceType(ComInterfaceType.InterfaceIsDual)]
	public interface ISfFileSummaryInfo : IEnumerable
	{
		// returns the string for the FCC code
		[DispId(0)]
		string this[uint fcc] { get; set;}

		// returns the number of elements (corresponding to FCC codes)
		[DispId(1)]
		int Count { get; }

		// use this for "foreach" support
		[DispId(-4)]
		IEnumVARIANT _NewEnum { get; }

		/// <summary>
		/// These named fields wrap the indexer with their fixed FCC codes.
		/// </summary>
		string Artist { get; set;}
		string Album { get; set;}
		string TrackNo { get; set;}
		string Title { get; set;}
		string Genre { get; set;}
		string Subject { get; set;}
		string Engineer { get; set;}
		string Copyright { get; set;}
		string CreationDate { get; set;}
		string Comments { get; set;}
		string Keywords { get;set;}
		string Location { get; set;}
		string WebPage { get; set;}
	};
}
