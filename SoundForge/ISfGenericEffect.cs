using System;
using System.Runtime.InteropServices;

namespace SoundForge
{
	/// <summary>
	/// Summary description for ISfGenericEffect.
	/// </summary>
	[Guid("00000014-1008-11d9-9669-00C04F68BE44")]
	[ComVisible(true)]
	[InterfaceType(ComInterfaceType.InterfaceIsDual)]
	public interface ISfGenericEffect
	{
		// retrieves the name of the effect
		string Name { get;}

		// retrieves the GUID as a string
		string Guid { get;}

		// this is the arbitrary data attached to this effect's COM object
		object Tag { get; set;}

		/// <summary>
		/// These flags describe where the effect comes from and what it can do.
		/// </summary>
		bool IsBuiltIn { get;}
		bool IsUpsell { get;}
		bool IsDirectX { get;}
		bool IsVST { get;}
		bool IsAutomatable { get;}
		bool IsChain { get;}

		// returns true if there is a settings file
		bool HasSettings { get;}

		// returns true if there is a valid dialog object
		bool HasDialog { get;}
		
		// returns the list of all the presets for this effect
		ISfPresetList Presets { get;}

		// returns a preset object by name or index
		ISfGenericPreset GetPreset(object szPresetNameOrIndex);

		// this displays the effect UI
		ISfGenericPreset ChoosePreset(IntPtr hwnd, object vInitialNameOrData);
	}
}
