/*
 * Flags for IScriptableSoundForge.ErrorMode, deciding whether error boxes appear.
 */
using System;
using System.Runtime.InteropServices;

namespace SoundForge
{
	/// <summary>
	/// Summary description for ForgeErrorMode.
	/// </summary>
	[Guid("10000016-1008-11d9-9669-00C04F68BE44")]
	[ComVisible(true)]
	[Flags]
	public enum ForgeErrorMode
	{
		Normal              = 0x0000,
		SuppressErrorBoxes  = 0x0001,
		/// <summary>
		/// Aliases: UserIO equals Normal (0) and SuppressUserIO equals SuppressErrorBoxes (1).
		/// </summary>
		UserIO              = Normal,
		SuppressUserIO      = SuppressErrorBoxes
	}
}
