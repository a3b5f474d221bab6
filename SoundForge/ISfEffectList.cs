using System;
using System.Collections;
using System.Runtime.InteropServices;

namespace SoundForge
{
	/// <summary>
	/// Summary description for ISfEffectList.
	/// </summary>
	[Guid("00000012-1008-11d9-9669-00C04F68BE44")]
	[ComVisible(true)]
	[InterfaceType(ComInterfaceType.InterfaceIsDual)]
	public interface ISfEffectList:IEnumerable
	{
		// gets the object pointed to by an index
		[DispId(0)]
		ISfGenericEffect this[int index] { get;}

		// returns the number of elements in this collection
		[DispId(1)]
		int Count { get; }

		// use this for "foreach" support
	    [DispId(-4)]
		IEnumVARIANT _NewEnum { get; }
    };
}
