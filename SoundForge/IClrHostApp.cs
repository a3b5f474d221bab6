using System;
using System.Runtime.InteropServices;

namespace SoundForge
{
	/// <summary>
	/// Summary description for IClrHostApp.
	/// </summary>
	[Guid("08000000-1008-11d9-9669-00C04F68BE44")]
	[ComVisible(true)]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	public interface IClrHostApp
	{
		/// <summary>
		/// IUnknown layout means methods bind by vtable order, so inserting or reordering members
		/// breaks existing callers.
		/// </summary>
		void Initialize();
		void Terminate();
		void AddErrDetails([MarshalAs (UnmanagedType.Error)] uint hr, string szErrDetails);
		string GetErrorCodeString([MarshalAs (UnmanagedType.Error)] int hr);

		// NOTE: fIsWarning==true means it's a warning, fIsWarning==false means it's an error
		bool CompilerError
			(
				bool fIsWarning,
				string strErrorNumber,
				string strFile,
				int iLine,
				int iColumn,
				string strErrorText
			);

		IScriptableApp ScriptableApp
		{
			get;
		}
		IScriptableSoundForge ScriptableForge
		{
			get;
		}
	}
}
