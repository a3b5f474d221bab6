/*
 * Checks small parts of the script API on their own: level and number conversions in SfHelpers,
 * the array descriptor that SfAudioArrayMarshaler builds for sample arrays, the loop type
 * SfFileACIDInfo derives from its fields, and how ScriptArgs reads a string of names and values
 * joined by ampersands.
 */
using System;
using System.Runtime.InteropServices;
using SoundForge;
using Xunit;

public class ScriptApiTests
{
    [Fact]
    public void HelpersConvertLevelsAndNames()
    {
        // 20·log10(0.5) is −6.02; a ratio of 0 would be minus infinity and is held at −96 instead.
        Assert.Equal(-6.02, SfHelpers.RatioTodB(0.5), 2);
        Assert.Equal(-96.0, SfHelpers.RatioTodB(0));
        Assert.Equal("-Inf dB", SfHelpers.RatioTodBString(0));
        Assert.Equal(0.501, SfHelpers.dBToRatio(-6), 3);
        // −96 dB maps to exactly 0, and anything below −96 is shown as -Inf dB.
        Assert.Equal(0, SfHelpers.dBToRatio(-96));
        Assert.Equal("-96.00 dB", SfHelpers.dBToString(-96));
        Assert.Equal("-Inf dB", SfHelpers.dBToString(-97));
        Assert.Equal(4294967295u, SfHelpers.IntToUint(-1));
        Assert.Equal(-1, SfHelpers.UintToInt(4294967295u));
        // Characters not allowed in file names are replaced: colon by semicolon, ? by !, * by +, /
        // by a comma, and NUL by an underscore.
        Assert.Equal("a;b!c+d,e", SfHelpers.CleanForFilename("a:b?c*d/e"));
        Assert.Equal("x_y", SfHelpers.CleanForFilename("x\0y"));
    }

    [Fact]
    public void MarshalerDescribesArraysAndFreesThem()
    {
        ICustomMarshaler m = SfAudioArrayMarshaler.GetInstance("");
        short[,] samples = new short[3, 2];
        // The element type sits at offset 0 and the header follows from 4; the bounds come after
        // the data pointer, so their offsets grow with IntPtr.Size, 8 bytes for each dimension.
        IntPtr p = m.MarshalManagedToNative(samples);
        Assert.Equal((int)VarEnum.VT_I2, Marshal.ReadInt32(p, 0));     // element type
        Assert.Equal(2, Marshal.ReadInt16(p, 4));                       // dimensions
        Assert.Equal(2, Marshal.ReadInt32(p, 8));                       // bytes an element
        Assert.Equal(1, Marshal.ReadInt32(p, 12));                      // locked once
        Assert.Equal(3, Marshal.ReadInt32(p, 16 + IntPtr.Size));        // first dimension
        Assert.Equal(2, Marshal.ReadInt32(p, 24 + IntPtr.Size));        // second dimension
        // Every pointer returned by MarshalManagedToNative has to be released with this call.
        m.CleanUpNativeData(p);

        // Three dimensions, a bool element type and a value that is not an array each throw a
        // different exception.
        Assert.Throws<SafeArrayRankMismatchException>(() => m.MarshalManagedToNative(new byte[1, 1, 1]));
        Assert.Throws<SafeArrayTypeMismatchException>(() => m.MarshalManagedToNative(new bool[2]));
        Assert.Throws<ArgumentException>(() => m.MarshalManagedToNative(5));
    }

    [Fact]
    public void AcidInfoFollowsLoopRules()
    {
        SfFileACIDInfo acid = new SfFileACIDInfo(8);
        Assert.Equal(ACIDLoopType.Loop, acid.Type);
        // The type is derived from the fields: setting DownbeatPosition turns the loop into a
        // beatmap, and a BeatCount of 0 then makes it a one-shot.
        acid.DownbeatPosition = 0;
        Assert.Equal(ACIDLoopType.Beatmap, acid.Type);
        acid.BeatCount = 0;
        Assert.Equal(ACIDLoopType.Oneshot, acid.Type);
        Assert.False(acid.IsPitched);
        // IsPitched becomes true once a root note is set.
        acid.RootNote = 62;
        Assert.True(acid.IsPitched);
    }

    [Fact]
    public void ArgsReadNamesAndFlags()
    {
        // Names match in any case and a bare name counts as true; AsBool reads true and false in
        // any case and gives false for a missing name.
        ScriptArgs args = new ScriptArgs("Job=night.bj&CurrentFile&Regions=false&markers=TRUE");
        Assert.Equal("night.bj", args.ValueOf("job"));
        Assert.Null(args.ValueOf("Missing"));
        Assert.True(args.AsBool("CurrentFile"));
        Assert.False(args.AsBool("Regions"));
        Assert.True(args.AsBool("Markers"));
        Assert.False(args.AsBool("Missing"));
    }
}
