using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace SoundForge
{
	/// <summary>
	/// Summary description for IScriptableApp.
	/// </summary>
	[Guid("00008888-1009-11d9-9669-00C04F68BE44")]
	[InterfaceType(ComInterfaceType.InterfaceIsDual)]
	[ComVisible(true)]
	public interface IScriptableApp
	{
		// use this to display text in Output Window
		void OutputText(string psz);

		// the chosen locale for Sound Forge
		int LocaleID {get;}

		// used to display text on main application frame window's status bar
		void SetStatusText(string psz);

		// used to display text on given main application frame window status bar field
		void SetStatusField(int iField, string psz);

		// used to find out the MDI client area's bouding box
		SfRectangle WindowRect {get;}

		// rarely used, probably not necessary to use from C#/VB/JS
		void RedrawWindows(bool fInvalidate);

		// the handle to the window, wraps the win32 HWND
		System.Windows.Forms.IWin32Window Win32Window {get;}

		// creates a new untitled file
		// fNoWindow - true means the created file has no data window
		ISfFileHost NewFile(SfWaveFormat wfx,
							bool fNoWindow);

		// this gets the WaveFormatEx used for new files
		SfWaveFormat NewFileDefault {get; set;}

		// opens an existing file
		// fNoWindow - true means the created file has no data window
		ISfFileHost OpenFile(string pszFileName,
							  bool fReadOnly,
							  bool fNoWindow);

		/// <summary>
		/// Reads the file's reader properties without opening it into a window.
		/// </summary>
		SfReaderProps GetReaderProps(string pszFileName);

		// this find a file already opened
		ISfFileHost FindFile(string pszFileName);

		// this returns the collection of open files
		ISfFileHostList Files {get;}

		// this returns the current file
		ISfFileHost CurrentFile {get;}

		// this returns the collection of open data windows
		ISfDataWndList DataWindows {get;}

		// this returns the active data window
		ISfDataWnd ActiveWindow {get;}

		// rarely used, probably not needed for scripting automation
		ISfDataWnd NewWindow(string pszTitle);

		// these run the given menu command
		SfStatus DoMenuAndWait(string pszCmdName,
								   bool fUseDefaultArguments);
		// same, except doesn't wait
		SfStatus DoMenu(string pszCmdName,
								 bool fUseDefaultArguments);

		// this returns the list of effects
		ISfEffectList Effects {get;}

		// this finds an effect by name or GUID
		ISfGenericEffect FindEffect(string strNameOrGuid);

		// this allows you to apply an effect using its name
		ISfGenericPreset DoEffect
			(
				string strNameOrGuid,
				object pPresetNameOrData,
				EffectOptions opt
			);
		/// <summary>
		/// Blocks until background processing finishes or the user cancels; the status tells which.
		/// </summary>
		SfStatus WaitForDoneOrCancel();

		/// <summary>
		/// FunctionPtr marshals the delegate as a native callback, so keep the delegate referenced
		/// until the call returns.
		/// </summary>
		SfStatus WaitWithProgress([MarshalAs(UnmanagedType.FunctionPtr)] SfProgressCallback pfn);

		/// <summary>
		/// Runs a message loop for hwnd so the UI keeps responding during a long script step.
		/// </summary>
		UInt32 ModalPump(IntPtr hwnd, bool fAllowFrameResize);
		void DoEvents(IntPtr hwnd);
		/// <summary>
		/// fModal chooses whether the wait keeps the frame window's messages pumping.
		/// </summary>
		void Wait(UInt32 msToWait, bool fModal);

		// returns the collection of renderers
		ISfRendererList Renderers {get;}

		// returns the renderer object given a name, GUID, or extension
		ISfRenderer FindRenderer(String strNameOrGuid,
							     String strExtension);

		// returns a preset object for the template that was used
		ISfGenericPreset Render
			(
				string strRenderFilename,
				string strNameGuidOrExtension,
				object vTemplate,
				RenderOptions opt
			);

		// gets the collection of CD drives
		ISfCDDriveList CDDrives {get;}

		// returns the given CD drive
		ISfCDDrive FindCDDrive(string strDriveLetter);

		// returns the filename chosen
		String GetOpenFilename(string strDefaultFolder);
		/// <summary>
		/// Closes files under opt, then leaves with nExitValue as the process exit code.
		/// </summary>
		void Exit(CloseOptions opt, int nExitValue);
	}
}
