using System;
using System.Runtime.InteropServices;
using Microsoft.Win32;

namespace SoundForge
{
	/// <summary>
	/// Summary description for IScriptableSoundForge.
	/// </summary>
	[Guid("00008889-1009-11d9-9669-00C04F68BE44")]
	[InterfaceType(ComInterfaceType.InterfaceIsDual)]
	[ComVisible(true)]
	public interface IScriptableSoundForge
	{
		// this provides access to interface IScriptableApp
		IScriptableApp Application {get;}

		ISfDropList DropList {get;}

		/// <summary>
		/// UnmanagedType.Error passes hr as an HRESULT; uint here and int below hold the same 32
		/// bits.
		/// </summary>
		string GetErrorString([MarshalAs(UnmanagedType.Error)] uint hr);
		string GetErrorCodeString([MarshalAs(UnmanagedType.Error)] int hr);

		// used to determine whether error boxes are shown
		ForgeErrorMode ErrorMode {get;set;}

		void AddErrorDetails(string szDetails);

		string GetErrorReport([MarshalAs(UnmanagedType.Error)] int hr, bool fClearReport);

		/// <summary>
		/// The result is marshalled as the interface named by iid.
		/// </summary>
		[return: MarshalAs(UnmanagedType.Interface)]
		object GetObject(Guid iid, IntPtr pArg);

		// this gets the exit code to return from Application::Exit
		int ExitCode
		{
			get;
			set;
		}
		/// <summary>
		/// When true, the application exits once the script finishes.
		/// </summary>
		bool ExitWhenDone
		{
			get;
			set;
		}
	}
}
