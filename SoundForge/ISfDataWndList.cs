using System;
using System.Collections;
using System.Runtime.InteropServices;

namespace SoundForge
{
	/// <summary>
	/// Summary description for ISfDataWndList.
	/// </summary>
	[Guid("00000002-1008-11d9-9669-00C04F68BE44")]
	[ComVisible(true)]
	[InterfaceType(ComInterfaceType.InterfaceIsDual)]
	public interface ISfDataWndList:IEnumerable
	{
		// gets the object pointed to by an index
		[DispId(0)]
		ISfDataWnd this[int index] { get;}

		// returns the number of elements in this collection (number of data windows in main frame)
		[DispId(1)]
		int Count { get; }

		// use this for "foreach" support
	    [DispId(-4)]
		IEnumVARIANT _NewEnum { get; }
	}
}
