// Stand-in for the host audio editor: an open audio file. Effects, saves and renders are queued
// and done in steps by WaitForDoneOrCancel or WaitWithProgress.
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using SoundForge;

namespace ForgeStandIn
{
    public class FileHost : ISfFileHost
    {
        const int Step = 4096;   // samples a step

        StandInApp app;
        string filename;
        WavFile wav;
        IEnumerator<double> pending;
        string pendingTask = "";

        public FileHost(StandInApp appIn, string path)
        {
            app = appIn;
            filename = Path.GetFullPath(path);
            wav = WavFile.Read(filename);
        }

        public string Filename { get { return filename; } }
        public bool IsInstrument { get { return false; } }
        public bool IsZombie { get { return null == wav.Samples; } }
        public long Length { get { return wav.Length; } }
        public bool IsBusy { get { return null != pending; } }
        public uint SampleRate { get { return (uint)wav.SampleRate; } }
        public uint Channels { get { return (uint)wav.Channels; } }
        public ISfRenderer SaveFormat { get { return app.FindRenderer("wav", "wav"); } }
        public SfAudioMarkerList Markers { get { return wav.Markers; } }
        public int MarkerCount { get { return wav.Markers.Count; } }

        public ISfFileSummaryInfo Summary
        {
            get { return wav.Summary; }
            set { wav.Summary = new SfSummaryInfo(); wav.Summary.SetFrom(value); }
        }

        public SfStatus WaitForDoneOrCancel()
        {
            return WaitWithProgress(null);
        }

        // Runs the queued work step by step, pumping window messages; a callback that returns -1
        // cancels it, and nothing of it is kept.
        public SfStatus WaitWithProgress(SfProgressCallback pfn)
        {
            IEnumerator<double> work = pending;
            pending = null;
            while (null != work && work.MoveNext())
            {
                Application.DoEvents();
                if (null != pfn && -1 == pfn(work.Current, pendingTask))
                    return SfStatus.Cancel;
            }
            return SfStatus.Success;
        }

        public void CancelProcessing()
        {
            pending = null;
        }

        public ISfGenericPreset DoEffect(string strEffectNameOrGUID, object vPresetNameOrData, SfAudioSelection asel, EffectOptions opt)
        {
            Effect effect = (Effect)app.FindEffect(strEffectNameOrGUID);
            if (null == effect)
                throw new StandInException(StandInException.NoEffect);
            if (effect.IsUpsell)
                throw new StandInException(StandInException.Unavailable);
            double setting = 0;
            if (effect.HasSettings)
                setting = BitConverter.ToDouble(effect.PresetItems.SettingsOf(vPresetNameOrData), 0);
            long start = (null == asel) ? 0 : asel.ccStart;
            long length = (null == asel || asel.ccLength < 0) ? wav.Length - start : asel.ccLength;
            pendingTask = effect.Name;
            pending = Process(effect, setting, (int)(start * wav.Channels), (int)(length * wav.Channels));
            return vPresetNameOrData as ISfGenericPreset;
        }

        IEnumerator<double> Process(Effect effect, double setting, int ixFrom, int count)
        {
            double[] selected = new double[count];
            Array.Copy(wav.Samples, ixFrom, selected, 0, count);
            Func<double, double> change = effect.Make(selected, setting);
            for (int i = 0; i < count; i++)
            {
                selected[i] = change(selected[i]);
                if (i % Step == 0)
                    yield return 100.0 * i / count;
            }
            Array.Copy(selected, 0, wav.Samples, ixFrom, count);
            yield return 100.0;
        }

        /// <summary>
        /// This stub ignores asel and opt, so it always renders the whole file, unlike the host
        /// editor, which renders just the selection given.
        /// </summary>
        public ISfGenericPreset RenderAs(string strFilename, string strFormatNameorGUID, object vTemplateNameOrData, SfAudioSelection asel, RenderOptions opt)
        {
            Renderer rend = (Renderer)app.FindRenderer(strFormatNameorGUID, "");
            if (null == rend)
                throw new StandInException(StandInException.NoRenderer);
            if (rend.IsUpsell)
                throw new StandInException(StandInException.Unavailable);
            int bits = rend.TemplateItems.SettingsOf(vTemplateNameOrData)[0];
            pendingTask = Path.GetFileName(strFilename);
            pending = Write(strFilename, rend.Extension, (0 == bits) ? wav.Bits : bits);
            return vTemplateNameOrData as ISfGenericPreset;
        }

        public void Save(SaveOptions opt)
        {
            pendingTask = Path.GetFileName(filename);
            pending = Write(filename, "wav", wav.Bits);
        }

        IEnumerator<double> Write(string path, string ext, int bits)
        {
            List<byte> pcm = new List<byte>();
            int count = wav.Samples.Length;
            for (int i = 0; i < count; i += Step)
            {
                pcm.AddRange(wav.Pcm(bits, ext == "au", i, Math.Min(Step, count - i)));
                yield return 100.0 * i / count;
            }
            File.WriteAllBytes(path, (ext == "au") ? wav.AuBytes(pcm.ToArray()) : wav.WavBytes(bits, pcm.ToArray()));
            if (path == filename)
                wav.Bits = bits;
            yield return 100.0;
        }

        public void Close(CloseOptions opt)
        {
            app.OpenFiles.Remove(this);
        }

        // Not called by the batch converter.
        public ISfDataWnd Window => throw new NotImplementedException();
        public bool IsCurrent { get => throw new NotImplementedException(); set => throw new NotImplementedException(); }
        public bool IsModified => throw new NotImplementedException();
        public bool IsUntitled => throw new NotImplementedException();
        public bool IsReadOnly => throw new NotImplementedException();
        public bool IsVideo => throw new NotImplementedException();
        public object Tag { get; set; }
        public double GetSample(long ccPos, uint ixChannel) => throw new NotImplementedException();
        public SfSampleType SampleType => throw new NotImplementedException();
        public SfWaveFormat DataFormat => throw new NotImplementedException();
        public SfAudioStatistics GetStatistics(uint ixChannel) => throw new NotImplementedException();
        public SfStatus UpdateStatistics(SfAudioSelection asel) => throw new NotImplementedException();
        public bool StatisticsAreUpToDate => throw new NotImplementedException();
        public long SnapPositionToZeroCrossing(long ccPos, int Slope, int Direction, uint ixChannel) => throw new NotImplementedException();
        public long FindAudioGlitch(SfAudioSelection asel, double dThreshold, double dSensitivity) => throw new NotImplementedException();
        public long FindAudioAbove(SfAudioSelection asel, double dThreshold, bool fAfterSilence) => throw new NotImplementedException();
        public long FindAudioPeak(SfAudioSelection asel) => throw new NotImplementedException();
        public int ReadAudio(Array ary, long ccPos) => throw new NotImplementedException();
        public int ReadAudio(Array ary, long ccPos, uint fuChanMask, SfSampleType eSampleType) => throw new NotImplementedException();
        public double PositionToSeconds(long ccPos) => throw new NotImplementedException();
        public long SecondsToPosition(double sec) => throw new NotImplementedException();
        public int SummaryCount => throw new NotImplementedException();
        public string GetSummaryItem(uint fcc) => throw new NotImplementedException();
        public string SetSummaryItem(uint fcc, string strValue) => throw new NotImplementedException();
        public SfAudioMarker GetMarker(int index) => throw new NotImplementedException();
        public SfAudioMarker SetMarker(int index, SfAudioMarker rgn, SfAudioMarker.SetMarkerFlags flags) => throw new NotImplementedException();
        public SfAudioMarker SetMarkerById(int id, SfAudioMarker rgn, SfAudioMarker.SetMarkerFlags flags) => throw new NotImplementedException();
        public int FindMarker(SfAudioMarker rgn) => throw new NotImplementedException();
        public int NewMarker(SfAudioMarker rgn) => throw new NotImplementedException();
        public void DeleteMarkers(int ixStart, int cMarkers) => throw new NotImplementedException();
        public ISfFileACIDInfo ACID { get => throw new NotImplementedException(); set => throw new NotImplementedException(); }
        public ISfFileSamplerInfo Sampler { get => throw new NotImplementedException(); set => throw new NotImplementedException(); }
        public ISfPositionFormatter Formatter => throw new NotImplementedException();
        public void MuteAudio(SfAudioSelection asel) => throw new NotImplementedException();
        public void OverwriteAudio(long ccDst, uint fuChanMaskDst, ISfFileHost fileSrc, SfAudioSelection aselSrc) => throw new NotImplementedException();
        public void ReplaceAudio(SfAudioSelection aselDst, ISfFileHost fileSrc, SfAudioSelection aselSrc) => throw new NotImplementedException();
        public void MixAudio(SfAudioSelection aselDst, double dGainDst, double dGainSrc, ISfFileHost fileSrc, SfAudioSelection aselSrc) => throw new NotImplementedException();
        public void DeleteAudio(SfAudioSelection asel) => throw new NotImplementedException();
        public void DeleteAudio(long ccStart, long ccLength) => throw new NotImplementedException();
        public void InsertSilence(SfAudioSelection asel) => throw new NotImplementedException();
        public void InsertSilence(long ccStart, long ccLength) => throw new NotImplementedException();
        public void CropAudio(long ccStart, long ccLength) => throw new NotImplementedException();
        public ISfFileHost NewFile(SfAudioSelection asel) => throw new NotImplementedException();
        public ISfWriteAudioStream OpenWriteAudioStream(SfSampleType estFile, uint cChannels, long ccWriteLimit) => throw new NotImplementedException();
        public void WriteAudio(SfAudioSelection aselDst, ISfWriteAudioStream iwasSrc) => throw new NotImplementedException();
        public SfStatus DoConvertChannels(uint cChannels, uint fuInvertMask, Array aGainMap, EffectOptions opt) => throw new NotImplementedException();
        public SfStatus DoConvertSampleType(SfSampleType eSampleType, DitherType eDitherType, NoiseShapeType eNoiseShape, EffectOptions opt) => throw new NotImplementedException();
        public SfStatus DoResample(uint cSamplesPerSec, int nFilterAccuracy, EffectOptions opt) => throw new NotImplementedException();
        public SfStatus DoResample(uint cSamplesPerSec, int nAccuracy, bool fAntiAlias, bool fSetRateOnly, EffectOptions opt) => throw new NotImplementedException();
        public SfStatus DoMixReplace(SfAudioSelection aselDst, double dGainDst, double dGainSrc, ISfFileHost fileSrc, SfAudioSelection aselSrc, SfAudioCrossfade fadeIn, SfAudioCrossfade fadeOut, EffectOptions opt) => throw new NotImplementedException();
        public bool UndosAreEnabled { get => throw new NotImplementedException(); set => throw new NotImplementedException(); }
        public int BeginUndo(string strLabel) => throw new NotImplementedException();
        public void EndUndo(int idUndo, bool fDiscardChanges) => throw new NotImplementedException();
        public void SaveAs(string strFilename, string strFormatNameorGUID, object vTemplateNameOrData, RenderOptions opt) => throw new NotImplementedException();
        public string ChooseRenderAsSettings(IntPtr hwnd, string strDefaultFilename, object vDefTemplate, out ISfGenericPreset tpl, out RenderOptions opts, string strTitle) => throw new NotImplementedException();
    }
}
