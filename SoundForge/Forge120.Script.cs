/*
 * Declares the COM-visible contracts of a scripting surface: dual interfaces for renderers,
 * renderer lists and write streams, plus enums, a struct and a delegate that pass values across
 * the interop boundary. None of the types holds logic. Each is a fixed shape that COM clients bind
 * to, so the enum numbers and the struct layout form part of that contract. Renderers are reached
 * through the list interface, and each renderer exposes its templates.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections;

namespace SoundForge
{

[ComVisible(true), 
Guid("00000016-1008-11d9-9669-00C04F68BE44"),
InterfaceType(ComInterfaceType.InterfaceIsDual)]
public interface ISfRenderer
{
    string Name { get; }
    string Extension { get; }
    string Guid { get; }
    object Tag { get; set; }
    bool IsUpsell { get; }
    bool IsInstrument { get; }
    ISfPresetList Templates { get; }

    ISfGenericPreset GetTemplate(object vPresetNameOrIndex);
    ISfGenericPreset ChooseTemplate(IntPtr hwnd, object vInitialNameOrData);
}

[ComVisible(true), Guid("00000015-1008-11d9-9669-00C04F68BE44"),
InterfaceType(ComInterfaceType.InterfaceIsDual)]
public interface ISfRendererList : IEnumerable
{
    /// <summary>
    /// DispId 0 makes the indexer the default member, so late-bound clients can write list(i).
    /// DispId -4 on _NewEnum is the standard enumerator id that lets COM clients loop with For
    /// Each.
    /// </summary>
    [DispId(0)] ISfRenderer this[int index] { get; }
    [DispId(1)] int Count { get; }
    [DispId(-4)] IEnumVARIANT _NewEnum { get; }
} 

[ComVisible(true), 
Guid("00000020-1008-11d9-9669-00C04F68BE44"),
InterfaceType(ComInterfaceType.InterfaceIsDual)]
public interface ISfWriteAudioStream
{
    string Filename { get; }
    object Tag { get; set; }

    long Length { get; }
    long Limit { get; set; }

    uint SampleRate { get; }
    uint Channels { get; }

    SfSampleType SampleType { get; }
    SfWaveFormat DataFormat { get; }

    /// <summary>
    /// The array goes through the custom marshaler named by this type-name string. That name must
    /// resolve to a type implementing ICustomMarshaler when the call is marshaled, or the call
    /// fails.
    /// </summary>
    int Append(
        [MarshalAs(UnmanagedType.CustomMarshaler, 
        MarshalType = "SoundForge.SfAudioArrayMarshaler")]
        Array ary);
    /// <summary>
    /// This overload uses the same array marshaling as the one above. The three extra arguments
    /// cross the boundary as plain values.
    /// </summary>
    int Append(
        [MarshalAs(UnmanagedType.CustomMarshaler, 
        MarshalType = "SoundForge.SfAudioArrayMarshaler")] Array ary, 
        int ixAryFirstItem, int cAryItems, SfSampleType est);

    void Close(CloseOptions opt);
    bool IsClosed { get; }
}

[ComVisible(true), 
Guid("10000002-1008-11d9-9669-00C04F68BE44")]
public enum MarkerType
{
    Marker = 0x0000,
    Region = 0x0001,

    CDIndex = 0x0002,
    CDTrack = 0x0003,
 
    // local attributes
    CommandMarker = 0x0004,         // reserved
    CommandRegion = 0x0005          // reserved
}

[ComVisible(true), 
Guid("10000021-1008-11d9-9669-00C04F68BE44")]
public enum NoiseShapeType
{
    Off = 0x0000,

    HighpassContour = 0x0001,
    EqualLoudnessContour = 0x0002,
    SmoothHighpass = 0x0003
}

[ComVisible(true), 
Guid("10000007-1008-11d9-9669-00C04F68BE44")]
public enum PositionFormatType
{
    UseDefault = -1,

    Samples = 0,

    Time = 1,
    Seconds = 2,
    TimeAndFrames = 3,
    AbsoluteFrames = 4,
    MeasuresAndBeats = 5,

    SmpteNonDrop = 6,
    Smpte30 = 7,
    SmpteDrop = 8,
    SmpteEBU = 9,
    SmpteFilmSync = 10,

    Nanotime = 11,
    Microseconds = 12,

    // film
    FeetAndFrames16mm = 15,
    FeetAndFrames35mm = 16,

    // audio CD
    AudioCDTime = 17,
 
    SmpteFilmSyncIVTC = 18,

    /// <summary>
    /// Each alias shares its value with a named member, for example HMSF29 and SmpteNonDrop are
    /// both 6. They compare equal, and Enum.ToString may return either name for that value.
    /// </summary>
    HMS = Time,
    HMSF = TimeAndFrames,
    Frames = AbsoluteFrames,
    Music = MeasuresAndBeats,
    HMSF29 = SmpteNonDrop,
    HMSF30 = Smpte30,
    HMSF25 = SmpteEBU,
    HMSF24 = SmpteFilmSync,
    HMSF23 = SmpteFilmSyncIVTC,
    HMSF75 = AudioCDTime
}

[ComVisible(true)]
public enum PresetFieldsID : uint // CPFID_
{
    GraphicFade = 1,
    TimeStretch = 2,
    Normalize = 3,
    Resample = 4,
    BitDepthConverter = 5,
    ChannelConverter = 6,
    DCOffset = 7,
    AutoTrimCrop = 8
}

[ComVisible(true), 
Guid("10000013-1008-11d9-9669-00C04F68BE44")]
public enum RenderOptions
{
    /// <summary>
    /// The low bits hold a single action (0 to 3), not flags, and NoDialog equals RenderOnly. The
    /// higher bits combine with OR, for example RenderOnly | AndClose | OverwriteExisting = 0x0501.
    /// The type has no Flags attribute, so ToString of such a combination prints the number.
    /// </summary>
    DialogFirst = 0,
    RenderOnly = 0x0001,
    DialogOnly = 0x0002,
    PresetOnly = 0x0003,
    NoDialog = RenderOnly,

    // low order bits used for "action"
    
    AndClose = 0x0100,
    Reopen = 0x0200,

    // collision behavior

    OverwriteExisting = 0x0400,
    FailIfExisting = 0x0800,

    ReturnTemplate = 0x1000,
    AllowUnlockDialog = 0x2000,

    WaitForDoneOrCancel = 0x8000,

    // metadata

    DefaultMetadata = 0,
    /// <summary>
    /// Metadata is a two-bit field: SaveMetadataExternal (0x30000) equals NoMetadata | SaveMetadata
    /// numerically. Compare the masked field with ==, not with a bit test.
    /// </summary>
    NoMetadata = 0x10000,
    SaveMetadata = 0x20000,
    SaveMetadataExternal = 0x30000
}

[ComVisible(true), Flags,
Guid("10000011-1008-11d9-9669-00C04F68BE44")]
public enum SaveOptions
{
    FailIfNoFilename = 0x1000,
    NoDialog = FailIfNoFilename,
    PromptIfNoFilename = 0x2000,
    /// <summary>
    /// AlwaysPromptForFilename is 0x3000 and PromptIfBusy is 0xC000, so HasFlag(FailIfNoFilename)
    /// is also true for AlwaysPromptForFilename. Mask and compare the whole value instead.
    /// </summary>
    AlwaysPromptForFilename = PromptIfNoFilename | FailIfNoFilename,
	
    FailIfBusy = 0x4000,
    WaitForDoneOrCancel = 0x8000,
	
    PromptIfBusy = WaitForDoneOrCancel | FailIfBusy
}

[ComVisible(true), 
Guid("11000002-1008-11d9-9669-00C04F68BE44")]
public struct SfCDDiscTrack
{
    /// <summary>
    /// All nine fields are 4-byte uints in the default sequential layout, so the struct is 36
    /// bytes. Reordering the fields changes what COM clients read.
    /// </summary>
    public uint PrerollStartFrame;
    public uint StartFrame;
    public uint LengthInFrames;

    public uint SessionNumber;
    public uint TrackNumber;
    public uint OptionFlags;	// index, pre or post-emphasis
    public uint DataFlags;      // only for SCMS
    public uint BytesPerFrame;
    public uint IndexCount;
}

[ComVisible(true), 
Guid("10000017-1008-11d9-9669-00C04F68BE44")]
public enum SfFadeCurveType
{
    NoFade = 0,
    LinearFade = 1,
    FastFade = 2,
    SlowFade = -2,
    SmoothFade = 4,
    SharpFade = -4
}

[ComVisible(true)]
public delegate int SfProgressCallback(
    double dPercentComplete, 
    [MarshalAs(UnmanagedType.LPWStr)] string strTask);
	
[ComVisible(true), 
Guid("10000003-1008-11d9-9669-00C04F68BE44")]
public enum SfSampleType : uint
{
    Unknown = 0,

    Wav8 = 0x0010,
    /// <summary>
    /// The implicit members count up from the one before. Wav16 is 0x11, Wav24 0x12 and Wav32 0x13,
    /// likewise WavDouble 0x21, Signed8 0x31, Aif32 0x42 and RightAligned24 0x81.
    /// </summary>
    Wav16,
    Wav24,
    Wav32,

    WavFloat = 0x0020,
    WavDouble,

    Unpacked24 = 0x0030,
    Signed8,

    Aif16 = 0x0040,
    Aif24,
    Aif32,

    RightAligned16 = 0x0080,
    RightAligned24
}

[ComVisible(true), 
Guid("10000014-1008-11d9-9669-00C04F68BE44")]
public enum SfStatus
{
    Fail = -2,
    /// <summary>
    /// The implicit values are NotAvailable -1, Success 0, Cancel 1 and Busy 2, so only Fail and
    /// NotAvailable are negative.
    /// </summary>
    NotAvailable,
    Success,
    Cancel,
    Busy,

    Failed = Fail,
    Cancelled = Cancel
}

[ComVisible(true), 
Guid("10000004-1008-11d9-9669-00C04F68BE44")]
public enum SfWfxTag : ushort
{
    PCM = 0x0001,
    IEEE_FLOAT = 0x0003,

    PCM24_UNPACKED = 0xfe00,
    PCM_SIGNED = 0xfe01,
    PCM_BIGENDIAN = 0xfe02,
    PCM_RIGHT_ALIGNED = 0xfe03
}

};
