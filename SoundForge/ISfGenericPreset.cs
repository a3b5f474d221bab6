using System;
using System.Runtime.InteropServices;

namespace SoundForge
{
	/// <summary>
	/// Summary description for ISfGenericPreset.
	/// </summary>
	[Guid("00000008-1008-11d9-9669-00C04F68BE44")]
	[ComVisible(true)]
	[InterfaceType(ComInterfaceType.InterfaceIsDual)]
	public interface ISfGenericPreset
	{
		// the name of this preset
		[DispId(0)]
		string Name { get; set;}

		// gets the size of this preset's data block
		[DispId(1)]
		int Size { get;}

		// this is the arbitrary data attached to this preset's COM object
		object Tag { get; set;}

		// gets the binary data of the preset
		byte[] Bytes { get; set;}

		// use PresetFields function
		object Fields { get;}

		/// <summary>
		/// A read-only preset cannot be saved in place; use a new name.
		/// </summary>
		bool IsReadOnly { get;}

		/// <summary>
		/// True when Bytes must keep the length that Size reports.
		/// </summary>
		bool IsFixedSize { get;}

		// returns if it's an effect preset
		bool IsEffectPreset { get;}
		// returns if it's an render preset
		bool IsRenderTemplate { get;}

		// returns if it's an user unsaved render template
		bool IsUserUnsavedTemplate { get;}

		/// <summary>
		/// The object that owns this preset, such as an effect or renderer.
		/// </summary>
		object Owner{get;set;}
	}
}
