using System;
using System.Runtime.InteropServices;

namespace SoundForge
{
	/// <summary>
	/// Summary description for ISfFileHost.
	/// </summary>
	[Guid("00001000-1009-11d9-9669-00C04F68BE44")]
	[ComVisible(true)]
	[InterfaceType(ComInterfaceType.InterfaceIsDual)]
	public interface ISfFileHost
	{
		/// <summary>
		/// Untitled files report IsUntitled instead of a disk path.
		/// </summary>
		string Filename { get;}
		ISfDataWnd Window { get;}

		bool IsCurrent {get; set;}
		bool IsModified {get;}
		bool IsUntitled {get;}
		bool IsReadOnly {get;}
		bool IsVideo {get;}

		/// <summary>
		/// True while a background task runs; wait or cancel it before starting another edit.
		/// </summary>
		bool IsBusy {get;}
		bool IsInstrument {get;}

		bool IsZombie {get;}

		// waits for any pending background task
		SfStatus WaitForDoneOrCancel();
		SfStatus WaitWithProgress([MarshalAs(UnmanagedType.FunctionPtr)] SfProgressCallback pfn);

		// cancels any pending background operation
		void CancelProcessing();
		long Length { get; }

		// the tag is as it is in data window
		object Tag { get; set;}

		uint SampleRate {get;}
		uint Channels{get;}
		SfSampleType SampleType{get;}

		// returns the current format for data coming from this file
		SfWaveFormat DataFormat{get;}

		ISfRenderer SaveFormat { get;}
		/// <summary>
		/// ccPos is a sample offset and ixChannel a zero-based channel index.
		/// </summary>
		double GetSample(long ccPos, uint ixChannel);
		SfAudioStatistics GetStatistics(uint ixChannel);
		SfStatus UpdateStatistics(SfAudioSelection asel);
		bool StatisticsAreUpToDate { get;}

		/// <summary>
		/// Slope and Direction choose which crossing is taken near ccPos.
		/// </summary>
		long SnapPositionToZeroCrossing(long ccPos, int Slope, int Direction, uint ixChannel);
		long FindAudioGlitch(SfAudioSelection asel, double dThreshold, double dSensitivity);
		long FindAudioAbove(SfAudioSelection asel, double dThreshold, bool fAfterSilence);
		long FindAudioPeak(SfAudioSelection asel);

		// get audio data
		int ReadAudio
			(
				[MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="SoundForge.SfAudioArrayMarshaler")] Array ary,
				long ccPos
			);
		/// <summary>
		/// fuChanMask selects channels by bit, e.g. 0x3 reads the first two; eSampleType converts
		/// the data on read.
		/// </summary>
		int ReadAudio
			(
				[MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="SoundForge.SfAudioArrayMarshaler")] Array ary,
				long ccPos,
				uint fuChanMask,
				SfSampleType eSampleType
			);

		// convert position to time based on SampleRate
		double PositionToSeconds(long ccPos);

		// time to S/F position, based on SampleRate
		long SecondsToPosition(double sec);

		ISfFileSummaryInfo Summary { get; set;}
		int SummaryCount { get;}
		/// <summary>
		/// fcc is a four-character code packed into a uint.
		/// </summary>
		string GetSummaryItem(uint fcc);
		string SetSummaryItem(uint fcc,string strValue);

		SfAudioMarkerList Markers { get;}
		int MarkerCount { get;}
		SfAudioMarker GetMarker(int index);

		/// <summary>
		/// The flags choose which fields of rgn replace those of the stored marker.
		/// </summary>
		SfAudioMarker SetMarker(int index,SfAudioMarker rgn,SfAudioMarker.SetMarkerFlags flags);
		SfAudioMarker SetMarkerById(int id,SfAudioMarker rgn,SfAudioMarker.SetMarkerFlags flags);
		int FindMarker(SfAudioMarker rgn);
		int NewMarker(SfAudioMarker rgn);
		/// <summary>
		/// Deletes cMarkers markers from ixStart, so later indexes shift down.
		/// </summary>
		void DeleteMarkers(int ixStart, int cMarkers);

		ISfFileACIDInfo ACID { get; set;}

		ISfFileSamplerInfo Sampler { get; set;}

		ISfPositionFormatter Formatter{get;}

		/// <summary>
		/// The DispIds pin these members for late binding; keep them when adding methods.
		/// </summary>
		[DispId(10)]
		ISfGenericPreset DoEffect
			(
				string strEffectNameOrGUID,
				object vPresetNameOrData,
				SfAudioSelection asel,
				EffectOptions opt
			);
		[DispId(11)]
		ISfGenericPreset RenderAs
			(
				string strFilename,
				string strFormatNameorGUID,
				object vTemplateNameOrData,
				SfAudioSelection asel,
				RenderOptions opt
			);

		// replaces the selection with silence
		[DispId(12)]
		void MuteAudio(SfAudioSelection asel);
		// overwrites the current file starting at ccDst with the specified channel data
		[DispId(13)]
		void OverwriteAudio
			(
				long ccDst,
				uint fuChanMaskDst,
				ISfFileHost fileSrc,
				SfAudioSelection aselSrc
			);
		// replaces the region in current file with the specified region of Src
		[DispId(14)]
		void ReplaceAudio
			(
				SfAudioSelection aselDst,
				ISfFileHost fileSrc,
				SfAudioSelection aselSrc
			);
		// mixes the specified region of Src into the region in current file
		[DispId(15)]
		void MixAudio
			(
				SfAudioSelection aselDst,
				double dGainDst,
				double dGainSrc,
				ISfFileHost fileSrc,
				SfAudioSelection aselSrc
			);

		/// <summary>
		/// Removes the range and shortens the file; InsertSilence lengthens it by ccLength.
		/// </summary>
		void DeleteAudio(SfAudioSelection asel);

		void DeleteAudio(long ccStart, long ccLength);

		void InsertSilence(SfAudioSelection asel);
		void InsertSilence(long ccStart, long ccLength);
		/// <summary>
		/// Keeps only the given range and drops everything outside it.
		/// </summary>
		void CropAudio(long ccStart, long ccLength);

		[DispId(17)]
		ISfFileHost NewFile(SfAudioSelection asel);

		/// <summary>
		/// ccWriteLimit caps how many samples the stream can accept.
		/// </summary>
		ISfWriteAudioStream OpenWriteAudioStream(SfSampleType estFile, uint cChannels, long ccWriteLimit);

		[DispId(18)]
		void WriteAudio(SfAudioSelection aselDst, ISfWriteAudioStream iwasSrc);

		/// <summary>
		/// The gain map is a SafeArray of doubles; fuInvertMask flips the polarity of channels by
		/// bit.
		/// </summary>
		SfStatus DoConvertChannels
			(
				uint cChannels,
				uint fuInvertMask,
				[In, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_R8)] Array aGainMap,
				EffectOptions opt
			);

		SfStatus DoConvertSampleType(SfSampleType eSampleType, DitherType eDitherType, NoiseShapeType eNoiseShape, EffectOptions opt);
		SfStatus DoResample(uint cSamplesPerSec, int nFilterAccuracy, EffectOptions opt);
		/// <summary>
		/// fSetRateOnly relabels the sample rate without changing the audio data.
		/// </summary>
		SfStatus DoResample
			(
				uint cSamplesPerSec,
				int nAccuracy,
				bool fAntiAlias,
				bool fSetRateOnly,
				EffectOptions opt
			);
		[DispId(16)]
		SfStatus DoMixReplace
			(
				SfAudioSelection aselDst,
				double dGainDst,
				double dGainSrc,
				ISfFileHost fileSrc,
				SfAudioSelection aselSrc,
				SfAudioCrossfade fadeIn,
				SfAudioCrossfade fadeOut,
				EffectOptions opt
			);

		/// <summary>
		/// While disabled, edits made by BeginUndo blocks cannot be undone.
		/// </summary>
		bool UndosAreEnabled {get;set;}

		// NOTE: each Begin *must* be ended and you must end it with the index you started with
		// returns undo id to pass to EndUndo
		int BeginUndo(string strLabel);

		/// <summary>
		/// fDiscardChanges true rolls back everything done since BeginUndo.
		/// </summary>
		void EndUndo(int idUndo,bool fDiscardChanges);

		void SaveAs(string strFilename,string strFormatNameorGUID,object vTemplateNameOrData, RenderOptions opt);

		void Save(SaveOptions opt);
		void Close(CloseOptions opt);
		/// <summary>
		/// Both out values are only filled in when the user confirms the dialog.
		/// </summary>
		string ChooseRenderAsSettings
		(
			IntPtr hwnd,
			string strDefaultFilename,
			object vDefTemplate,
			out ISfGenericPreset tpl,
			out RenderOptions opts,
			string strTitle
		);
	}
}
