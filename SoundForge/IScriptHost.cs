/*
 * Entry points the host calls on the script engine. Initialize receives the IClrHostApp
 * back-channel with its error hooks, ScriptableApp and ScriptableForge. RunScriptFile or
 * RunScriptText then run code. The other methods build marker lists, wave formats and dispatch
 * wrappers for native callers.
 */
using System;
using System.Runtime.InteropServices;

namespace SoundForge
{
	/// <summary>
	/// Summary description for IScriptHost.
	/// </summary>
	[Guid("8C39D07E-B358-46ae-9A9B-B6AD11127B10")]
	[ComVisible(true)]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	public interface IScriptHost
	{
		void Initialize(IClrHostApp pApp);
		void Terminate();

		/// <summary>
		/// Both strings are marshalled as null-terminated UTF-16 pointers rather than BSTRs.
		/// </summary>
		void RunScriptFile
			(
				[MarshalAs (UnmanagedType.LPWStr)] string szScriptFile,
				[MarshalAs (UnmanagedType.LPWStr)] string szArgs,
				bool fDebug
			);
		void RunScriptText
			(
				string szSourceText,
				EngineType eType,
				bool fCompileOnly,
				string szArgs,
				bool fDebug
			);

		SfAudioMarkerList CreateMarkerList(ISfFileHost host);
		SfAudioMarkerList CreateMarkerListFromAry(SfAudioMarker[] ary);
		SfAudioMarkerList CreateMarkerListFromTOC
			(
				int idFirstTrack,
				int cTracks,
				int[] aTracks
			);

		SfAudioMarkerList AllocMarkerList(int cItems);

		SfWaveFormat CreateSfWaveFormat(uint cSampleRate, ushort uTag, uint cBits, uint cChannels);

		object DispatchableAudioSelection(SfAudioSelection asel);

		/// <summary>
		/// ISfGenericPreset.Fields directs callers here.
		/// </summary>
		object PresetFields(PresetFieldsID id, ISfGenericPreset preset);

		// this will set the exit code and perform a normal exit like the File|Exit menu command
		void ExitApplication(int nExitCode);
	}
}
