/*
 * Sampler settings of a file, reached through ISfFileHost.Sampler, exposed as dual since no
 * InterfaceType is given.
 */
using System;
using System.Runtime.InteropServices;

namespace SoundForge
{
	/// <summary>
	/// Summary description for ISfFileSamplerInfo.
	/// </summary>
	[Guid("00000022-1008-11d9-9669-00C04F68BE44")]
	[ComVisible(true)]
	public interface ISfFileSamplerInfo
	{
		uint ManufacturerCode { get; set;}
		uint ProductCode { get; set;}
		int RateFineTune { get; set;}
		byte RootNote { get; set;}
		float PitchFraction { get; set;}
		byte TimeOffsetFormat { get; set;}
		int TimeOffset { get; set;}
		int LoopCount { get; set;}
		/// <summary>
		/// Loops are read and written one at a time by ixLoop, and LoopCount reports how many
		/// exist.
		/// </summary>
		SfAudioSampleLoop GetLoop(int ixLoop);
		void SetLoop(int ixLoop,SfAudioSampleLoop loop);
		byte[] SamplerData { get; set;}
    }
}
