using System;
using System.Collections;
using System.Runtime.InteropServices;

namespace SoundForge
{
	/// <summary>
	/// Summary description for ISfPresetList.
	/// </summary>
	[Guid("00000013-1008-11d9-9669-00C04F68BE44")]
	[ComVisible(true)]
	[InterfaceType(ComInterfaceType.InterfaceIsDual)]
	public interface ISfPresetList:IEnumerable
	{
		// gets the object pointed to by an index
		[DispId(0)]
		ISfGenericPreset this[int index] { get;}

	    // use this for "foreach" support
		[DispId(-4)]
		IEnumVARIANT _NewEnum { get; }
	}
}
