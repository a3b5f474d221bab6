// Stand-in for the host audio editor: reads and writes RIFF WAV (8- or 16-bit PCM) with its
// LIST/INFO items and cue markers, and Sun .au (big-endian 16-bit).
using System;
using System.Collections;
using System.IO;
using System.Text;
using SoundForge;

namespace ForgeStandIn
{
    public class WavFile
    {
        public int SampleRate = 44100;
        public int Channels = 1;
        public int Bits = 16;
        // interleaved samples, -1 to 1
        public double[] Samples = null;
        public SfSummaryInfo Summary = new SfSummaryInfo();
        public SfAudioMarkerList Markers = new SfAudioMarkerList();

        public long Length
        {
            get { return (null == Samples) ? 0 : Samples.Length / Channels; }
        }

        static uint Id(string code)
        {
            return SfSummaryInfo.Fcc(code);
        }

        // The RIFF form type of a file ("WAVE", "sfbk", "DLS "), or null when it is no RIFF file.
        public static string FormType(string path)
        {
            using (BinaryReader r = new BinaryReader(File.OpenRead(path)))
            {
                if (r.BaseStream.Length < 12 || r.ReadUInt32() != Id("RIFF"))
                    return null;
                r.ReadUInt32();
                return Encoding.ASCII.GetString(r.ReadBytes(4));
            }
        }

        public static WavFile Read(string path)
        {
            if (FormType(path) != "WAVE")
                throw new StandInException(StandInException.NotWave);
            WavFile wav = new WavFile();
            Hashtable cues = new Hashtable();   // cue id -> marker
            using (BinaryReader r = new BinaryReader(File.OpenRead(path)))
            {
                r.BaseStream.Position = 12;
                while (r.BaseStream.Position + 8 <= r.BaseStream.Length)
                {
                    uint id = r.ReadUInt32();
                    int size = r.ReadInt32();
                    long next = r.BaseStream.Position + size + (size & 1);
                    if (id == Id("fmt "))
                    {
                        // The stub accepts only format tag 1 (integer PCM) at 8 or 16 bits and
                        // throws NotWave for anything else. That includes 24-bit, 32-bit float and
                        // extensible-format WAV files, which the host editor itself opens.
                        if (r.ReadUInt16() != 1)
                            throw new StandInException(StandInException.NotWave);
                        wav.Channels = r.ReadUInt16();
                        wav.SampleRate = r.ReadInt32();
                        r.ReadInt32();
                        r.ReadUInt16();
                        wav.Bits = r.ReadUInt16();
                        if (wav.Bits != 8 && wav.Bits != 16)
                            throw new StandInException(StandInException.NotWave);
                    }
                    else if (id == Id("data"))
                    {
                        int count = size / (wav.Bits / 8);
                        wav.Samples = new double[count - count % wav.Channels];
                        for (int i = 0; i < wav.Samples.Length; i++)
                            wav.Samples[i] = (wav.Bits == 8) ? (r.ReadByte() - 128) / 128.0 : r.ReadInt16() / 32768.0;
                    }
                    else if (id == Id("cue "))
                    {
                        int count = r.ReadInt32();
                        for (int i = 0; i < count; i++)
                        {
                            uint cueId = r.ReadUInt32();
                            r.ReadBytes(16);
                            SfAudioMarker mk = new SfAudioMarker(r.ReadUInt32(), 0, "");
                            cues[cueId] = mk;
                            wav.Markers.Add(mk);
                        }
                    }
                    else if (id == Id("LIST"))
                    {
                        uint type = r.ReadUInt32();
                        while (r.BaseStream.Position + 8 <= next)
                        {
                            uint subId = r.ReadUInt32();
                            int subSize = r.ReadInt32();
                            long subNext = r.BaseStream.Position + subSize + (subSize & 1);
                            if (type == Id("INFO"))
                                wav.Summary[subId] = Text(r.ReadBytes(subSize));
                            else if (type == Id("adtl") && (subId == Id("labl") || subId == Id("ltxt")))
                            {
                                SfAudioMarker mk = (SfAudioMarker)cues[r.ReadUInt32()];
                                if (null != mk && subId == Id("labl"))
                                    mk.Name = Text(r.ReadBytes(subSize - 4));
                                else if (null != mk)
                                    mk.Length = r.ReadUInt32();
                            }
                            r.BaseStream.Position = subNext;
                        }
                    }
                    r.BaseStream.Position = next;
                }
            }
            return wav;
        }

        static string Text(byte[] b)
        {
            return Encoding.Default.GetString(b).TrimEnd('\0');
        }

        // The samples as PCM of the given bits, little-endian (or big-endian for .au).
        public byte[] Pcm(int bits, bool bigEndian, int ixFrom, int count)
        {
            MemoryStream ms = new MemoryStream();
            for (int i = ixFrom; i < ixFrom + count; i++)
            {
                double s = Math.Max(-1.0, Math.Min(1.0, Samples[i]));
                if (bits == 8)
                    ms.WriteByte((byte)Math.Max(0, Math.Min(255, Math.Round(s * 128) + 128)));
                else
                {
                    short v = (short)Math.Max(short.MinValue, Math.Min(short.MaxValue, Math.Round(s * 32768)));
                    if (bigEndian)
                    {
                        ms.WriteByte((byte)(v >> 8));
                        ms.WriteByte((byte)v);
                    }
                    else
                    {
                        ms.WriteByte((byte)v);
                        ms.WriteByte((byte)(v >> 8));
                    }
                }
            }
            return ms.ToArray();
        }

        static void Chunk(BinaryWriter w, string id, byte[] data)
        {
            w.Write(Id(id));
            w.Write(data.Length);
            w.Write(data);
            if ((data.Length & 1) != 0)
                w.Write((byte)0);
        }

        static byte[] Build(Action<BinaryWriter> write)
        {
            MemoryStream ms = new MemoryStream();
            write(new BinaryWriter(ms));
            return ms.ToArray();
        }

        // A whole WAV file of the given PCM data, with this file's summary and markers.
        public byte[] WavBytes(int bits, byte[] pcm)
        {
            byte[] body = Build(w =>
            {
                w.Write(Id("WAVE"));
                Chunk(w, "fmt ", Build(f =>
                {
                    f.Write((ushort)1);
                    f.Write((ushort)Channels);
                    f.Write(SampleRate);
                    f.Write(SampleRate * Channels * bits / 8);
                    f.Write((ushort)(Channels * bits / 8));
                    f.Write((ushort)bits);
                }));
                Chunk(w, "data", pcm);
                if (Summary.Count > 0)
                    Chunk(w, "LIST", Build(l =>
                    {
                        l.Write(Id("INFO"));
                        foreach (uint fcc in Summary)
                        {
                            l.Write(fcc);
                            byte[] text = Encoding.Default.GetBytes(Summary[fcc] + "\0");
                            l.Write(text.Length);
                            l.Write(text);
                            if ((text.Length & 1) != 0)
                                l.Write((byte)0);
                        }
                    }));
                if (Markers.Count > 0)
                {
                    Chunk(w, "cue ", Build(c =>
                    {
                        c.Write(Markers.Count);
                        uint n = 0;
                        foreach (SfAudioMarker mk in Markers)
                        {
                            c.Write(++n);
                            c.Write((uint)mk.Start);
                            c.Write(Id("data"));
                            c.Write(0);
                            c.Write(0);
                            c.Write((uint)mk.Start);
                        }
                    }));
                    Chunk(w, "LIST", Build(l =>
                    {
                        l.Write(Id("adtl"));
                        uint n = 0;
                        foreach (SfAudioMarker mk in Markers)
                        {
                            ++n;
                            Chunk(l, "labl", Build(b => { b.Write(n); b.Write(Encoding.Default.GetBytes((mk.Name ?? "") + "\0")); }));
                            if (mk.IsRegion)
                                Chunk(l, "ltxt", Build(b => { b.Write(n); b.Write((uint)mk.Length); b.Write(Id("rgn ")); b.Write(new byte[8]); }));
                        }
                    }));
                }
            });
            return Build(w => Chunk(w, "RIFF", body));
        }

        // A Sun .au file of 16-bit big-endian PCM data.
        public byte[] AuBytes(byte[] pcm)
        {
            return Build(w =>
            {
                foreach (int v in new int[] { 0x2e736e64, 24, pcm.Length, 3, SampleRate, Channels })
                    w.Write(new byte[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v });
                w.Write(pcm);
            });
        }
    }
}
