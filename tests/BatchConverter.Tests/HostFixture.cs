using System;
using System.Collections.Generic;
using System.IO;
using ForgeStandIn;
using SoundForge;
using SoundForge.BatchConverter;
using Xunit;

// The script reads its host through statics, so the tests take turns.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A stand-in host as the script sees it, a folder of WAV files, and an engine that records
/// what it reports.
/// </summary>
public class HostFixture : IDisposable
{
    public StandInApp App = new StandInApp();
    public string Dir = Path.Combine(Path.GetTempPath(), "bc-test-" + Guid.NewGuid().ToString("N"));
    public Engine Engine = new Engine();
    public List<string> Statuses = new List<string>();
    /// <summary>
    /// Tests replace this to cancel a run: when it returns true for the percent done, the progress
    /// handler sets cancel.
    /// </summary>
    public Func<double, bool> CancelAt = d => false;

    public HostFixture()
    {
        Directory.CreateDirectory(Dir);
        Script.Application = App;
        Script.Forge = new StandInForge(App);
        Script.Args = new ScriptArgs("");
        // Each status is kept as "filename|step|status" so tests can compare plain strings.
        Engine.StatusEvent += (s, e) => Statuses.Add(e.filename + "|" + e.step + "|" + e.status);
        Engine.TotalEvent += (s, e) => { };
        Engine.ProgressEvent += (s, e) => { if (CancelAt(e.dPercentDone)) e.cancel = true; };
    }

    public void Dispose()
    {
        Directory.Delete(Dir, true);
    }

    // a 16-bit mono WAV of a constant level, with the markers given as start, length, name
    public string Wav(string name, double level, int frames, params object[] markers)
    {
        WavFile w = new WavFile();
        w.Samples = new double[frames];
        for (int i = 0; i < frames; i++)
            w.Samples[i] = level;
        // Markers come in triples, so (0, 100, "a", 200, 50, "b") adds two markers.
        for (int i = 0; i < markers.Length; i += 3)
            w.Markers.Add(new SfAudioMarker((int)markers[i], (int)markers[i + 1], (string)markers[i + 2]));
        string path = Path.Combine(Dir, name);
        File.WriteAllBytes(path, w.WavBytes(16, w.Pcm(16, false, 0, frames)));
        return path;
    }

    public Preset Effect(string name, string preset)
    {
        Preset p = new Preset();
        p.OwnerNameText = name;
        ISfGenericEffect effect = App.FindEffect(name);
        // An effect without settings gets an empty-named preset it owns, and the preset name is
        // not used.
        p.PresetBlob = effect.HasSettings ? effect.GetPreset(preset) : new SfGenericPreset("", effect);
        return p;
    }

    public Preset Render(string format, string template, string folder, string suffix)
    {
        Preset p = new Preset();
        p.OwnerNameText = format;
        // For Rules.SameAsSource there is no renderer, so the preset is named by the format with
        // no owner and the template is not used.
        p.PresetBlob = (format == Rules.SameAsSource) ? new SfGenericPreset(format, null) : App.FindRenderer(format, "").GetTemplate(template);
        p.OutFolder = folder;
        p.OutFileAppend = suffix;
        return p;
    }

    public static FileRegionCollection Files(params string[] paths)
    {
        FileRegionCollection files = new FileRegionCollection();
        foreach (string p in paths)
            files.Add(new FileRegion(p, SfAudioSelection.All));
        return files;
    }
}
