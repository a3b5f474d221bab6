using System;
using System.Collections;
using System.Runtime.InteropServices;

namespace SoundForge
{
	/// <summary>
	/// Summary description for ISfFileHostList.
	/// </summary>
	[Guid("00000003-1008-11d9-9669-00C04F68BE44")]
	[ComVisible(true)]
	[InterfaceType(ComInterfaceType.InterfaceIsDual)]
	public interface ISfFileHostList:IEnumerable
	{
		// gets the object pointed to by an index
		[DispId(0)]
		ISfFileHost this[int index] { get;}

		// returns the number of elements in this collection
		[DispId(1)]
		int Count { get; }

	    // use this for "foreach" support
		[DispId(-4)]
		IEnumVARIANT _NewEnum { get; }
	}
}
