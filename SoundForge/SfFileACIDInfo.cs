using System;
using System.Windows.Forms;
using Microsoft.Win32;
using System.Runtime.InteropServices;
using SoundForge;

namespace SoundForge
{
    #region Base

    [ComVisible(true)]
    public class SfFileACIDInfo : ISfFileACIDInfo
    {
        public SfFileACIDInfo() { }

        public SfFileACIDInfo(UInt32 cBeats)
        {
            // This goes through the property so the type follows the count: 0 leaves a one-shot,
            // and 8 gives a loop.
            this.BeatCount = cBeats;
        }

        protected ACIDLoopType type = ACIDLoopType.Oneshot;
        protected UInt32 cBeats = 0;
        protected Int64 ccDownbeat = 0;
        protected byte eRootNote = 60;
        protected Boolean fPitched = false;
        protected Double dTempo = 120.0;
        protected ushort cBeatsPerMeasure = 4;
        protected ushort cBeatValue = 4;

        /// <summary>Get/Set the loop type of this sample (see <see cref="ACIDLoopType">ACIDLoopType</see>)</summary>
        public ACIDLoopType Type
        {
            get
            {
                return this.type;
            }
            set
            {
                // No other field changes here, so Type can disagree with BeatCount, e.g. Loop with
                // 0 beats.
                this.type = value;
            }
        }

        /// <summary>Get/Set the duration of this sample in beats (setting beatcount to 0 will set the loop type to ACIDLoopType.Oneshot)</summary>
        public UInt32 BeatCount
        {
            get
            {
                return this.cBeats;
            }
            set
            {
                this.cBeats = value;
                // Any write here replaces the loop type, including a Beatmap type set earlier by
                // DownbeatPosition. Assign BeatCount first and the downbeat after it to keep a
                // beat-mapped sample.
                this.type = (value != 0) ? ACIDLoopType.Loop : ACIDLoopType.Oneshot;
            }
        }

        /// <summary>Get/Set the sample time position of the downbeat of the first complete measure</summary>
        public Int64 DownbeatPosition
        {
            get
            {
                return this.ccDownbeat;
            }
            set
            {
                // Even a downbeat of 0 switches the type to Beatmap, so just writing this property
                // changes the type.
                this.type = ACIDLoopType.Beatmap;
                this.ccDownbeat = value;
            }
        }

        /// <summary>Get/Set the root note of this sample</summary>
        public byte RootNote
        {
            get
            {
                return this.eRootNote;
            }
            set
            {
                this.eRootNote = value;
                // Writing a root note also marks the sample pitched. Set IsPitched to false
                // afterwards to keep an unpitched sample with a stored note.
                this.fPitched = true;
            }
        }

        /// <summary>Get/Set whether the sample is pitched.</summary>
        public Boolean IsPitched
        {
            get
            {
                return this.fPitched;
            }
            set
            {
                this.fPitched = value;
            }
        }

        /// <summary>Get/Set the tempo (original) at which this sample was recorded</summary>
        public double Tempo
        {
            get
            {
                return this.dTempo;
            }
            set
            {
                this.dTempo = value;
            }
        }

        /// <summary>Get/Set the beats per measure (numerator of time signature)</summary>
        public ushort BeatsPerMeasure
        {
            get
            {
                return this.cBeatsPerMeasure;
            }
            set
            {
                this.cBeatsPerMeasure = value;
            }
        }

        /// <summary>Get/Set the beat value (denominator of time signature, see <see cref="ACIDMeasureValue">ACIDMeasureValue</see>)</summary>
        public ushort BeatValue
        {
            get
            {
                return this.cBeatValue;
            }
            set
            {
                this.cBeatValue = value;
            }
        }
    }

    #endregion
}
