/*
 * Run options for effects: a dialog mode in the low values plus extra behaviour bits.
 */
using System;
using System.Runtime.InteropServices;

namespace SoundForge
{
	/// <summary>
	/// Summary description for EffectOptions.
	/// </summary>
	[Guid("10000012-1008-11d9-9669-00C04F68BE44")]
	[ComVisible(true)]
	public enum EffectOptions
	{
		DialogFirst   = 0,
		EffectOnly    = 1,
		DialogOnly    = 2,
		PresetOnly    = 3,
		NoDialog      = EffectOnly,

		/// <summary>
		/// These bits lie above the 0–3 mode range, so OR-ing keeps the mode, e.g. EffectOnly |
		/// WaitForDoneOrCancel = 0x8001.
		/// </summary>
		ReturnPreset  = 0x1000,
		WaitForDoneOrCancel
					  = 0x8000
	}
}
