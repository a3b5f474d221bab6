/*
 * Choices for closing a file that may hold unsaved edits, taken by ISfFileHost.Close and
 * IScriptableApp.Exit.
 */
using System;
using System.Runtime.InteropServices;
 
namespace SoundForge
{
	/// <summary>
	/// Summary description for CloseOptions.
	/// </summary>
	[Guid("10000010-1008-11d9-9669-00C04F68BE44")]
	[ComVisible(true)]
	public enum CloseOptions
	{
		FailIfChanged      = 0,
		DiscardChanges     = 1,
		QuerySaveIfChanged = 2,
		SaveChanges        = 3,
		/// <summary>
		/// Alias with value 1, so NoDialog acts exactly as DiscardChanges.
		/// </summary>
		NoDialog           = DiscardChanges
	}
}
