/*
 * Runs the Engine end to end against the host that HostFixture sets up, which writes test WAV
 * files in its own folder, records each status as "name|step|result" in Statuses and lists the
 * files the app holds open. Each test fills a BatchJob with effect presets (ProcessList) and
 * output presets (RenderList), runs it over a FileRegionCollection, and then reads the written
 * files and the recorded statuses. Together the tests cover effects and metadata, saving in place,
 * errors that stop one file, errors that cancel the whole run, cancelling from progress, reloading
 * saved presets and building output names. After every run the app must hold no file open.
 */
using System;
using System.IO;
using ForgeStandIn;
using SoundForge;
using SoundForge.BatchConverter;
using Xunit;

public class EngineTests
{
    [Fact]
    public void RunAppliesEffectsAndRendersWithMetadata()
    {
        using (HostFixture h = new HostFixture())
        {
            // A 10000-sample WAV whose samples are all 0.5.
            string src = h.Wav("a.wav", 0.5, 10000);
            string outDir = Path.Combine(h.Dir, "out");
            BatchJob job = new BatchJob();
            job.ProcessList.Add(h.Effect("Volume", "-6 dB"));
            job.RenderList.Add(h.Render("Wave (Microsoft)", "8-bit PCM", outDir, "_quiet"));
            job.MetadataSet.Title = new Metadata.MetaItem("Night", true);

            Assert.Equal(SfStatus.Success, h.Engine.Run(job, HostFixture.Files(src)));

            WavFile output = WavFile.Read(Path.Combine(outDir, "a_quiet.wav"));
            Assert.Equal(8, output.Bits);
            Assert.Equal(10000, output.Length);
            // -6 dB is a ratio of about 0.501, so 0.5 becomes about 0.25; the last sample shows
            // the whole file was processed, and the 8-bit output holds only two decimals.
            Assert.Equal(0.25, output.Samples[9999], 2);
            Assert.Equal("Night", output.Summary.Title);
            // The source on disk still holds 0.5, so the effect reaches only the rendered output.
            Assert.Equal(0.5, WavFile.Read(src).Samples[0], 3);
            Assert.Empty(h.App.OpenFiles);
            // An effect step names its 1-based place in ProcessList and the effect.
            Assert.Contains("a.wav|Process 1: Volume|Success", h.Statuses);
            Assert.Contains("a.wav|Update metadata|Success", h.Statuses);
        }
    }

    [Fact]
    public void SameAsSourceSavesTheSourceInPlace()
    {
        using (HostFixture h = new HostFixture())
        {
            string src = h.Wav("a.wav", 0.5, 100, 10, 20, "Verse");
            string same = Rules.SameAsSource;
            BatchJob job = new BatchJob();
            job.ProcessList.Add(h.Effect("Invert", null));
            // Format, suffix and folder all same-as-source make the engine save the processed
            // audio over the source instead of rendering a new file.
            job.RenderList.Add(h.Render(same, null, same, same));

            Assert.Equal(SfStatus.Success, h.Engine.Run(job, HostFixture.Files(src)));

            WavFile saved = WavFile.Read(src);
            // Invert turned 0.5 into -0.5 in the source file itself, and the markers keep their
            // name through the save.
            Assert.Equal(-0.5, saved.Samples[0], 3);
            foreach (SfAudioMarker m in saved.Markers)
                Assert.Equal("Verse", m.Name);
            // Only the source is left in the folder, so no second file was written beside it.
            Assert.Single(Directory.GetFiles(h.Dir));
            Assert.Contains("a.wav|Save source file|Success", h.Statuses);
        }
    }

    [Fact]
    public void SameAsSourceItemsLoadBeforeAnyRulesIsMade()
    {
        using (HostFixture h = new HostFixture())
        {
            BatchJob job = new BatchJob();
            // Format and folder are same-as-source, but the suffix is not, so this preset writes a
            // _copy file and is not a save in place.
            job.RenderList.Add(h.Render(Rules.SameAsSource, null, Rules.SameAsSource, "_copy"));
            string jobPath = Path.Combine(h.Dir, "job.bj");
            Assert.True(job.Save(jobPath));

            // a new AppDomain gives fresh statics, as a script that only calls the Engine has
            AppDomain fresh = AppDomain.CreateDomain("fresh", null, AppDomain.CurrentDomain.SetupInformation);
            // The callback runs in the other domain and cannot share locals with this method, so
            // the job path goes in and the result comes out through SetData and GetData.
            fresh.SetData("job", jobPath);
            fresh.DoCallBack(LoadJobInFreshStatics);
            // GetData returns an object, so it is compared with false: a null, meaning no result
            // was stored, fails as well.
            Assert.Equal(false, fresh.GetData("failed"));
            AppDomain.Unload(fresh);
        }
    }

    static void LoadJobInFreshStatics()
    {
        // The load here runs with a new Script.Application and with no Rules yet created in this
        // domain.
        Script.Application = new StandInApp();
        BatchJob job = Engine.LoadJobFromFile((string)AppDomain.CurrentDomain.GetData("job"));
        // LoadFailure is a bool, so it crosses the domain boundary as a plain value.
        AppDomain.CurrentDomain.SetData("failed", job.RenderList[0].LoadFailure);
    }

    [Fact]
    public void ErrorsAreReportedAndTheBatchGoesOn()
    {
        using (HostFixture h = new HostFixture())
        {
            string folder = Path.Combine(h.Dir, "in");
            Directory.CreateDirectory(folder);
            // The input folder holds one good WAV, a file with an extension that is not accepted,
            // and a .wav that is not audio.
            h.Wav(Path.Combine("in", "good.wav"), 0.5, 100);
            File.WriteAllText(Path.Combine(folder, "notes.txt"), "");
            File.WriteAllText(Path.Combine(folder, "bad.wav"), "not audio");
            string outDir = Path.Combine(h.Dir, "out");
            BatchJob job = new BatchJob();
            job.RenderList.Add(h.Render("MP3 Audio", "Default Template", outDir, "_mp3"));
            job.RenderList.Add(h.Render("Sun AU", "16-bit Big-Endian", outDir, "_au"));
            FileRegionCollection files = HostFixture.Files(Path.Combine(h.Dir, "missing.wav"), folder);
            // Marked as a folder, this entry is expanded into its files; the first entry is a file
            // that does not exist.
            files[1].IsFolder = true;

            h.Engine.Run(job, files);

            Assert.Contains("missing.wav|Open failed: The file could not be found.|Failed", h.Statuses);
            Assert.Contains("bad.wav|Open failed: The file is not an 8- or 16-bit PCM RIFF WAV file.|Failed", h.Statuses);
            // Save steps name their 1-based place in RenderList and the format with its extension.
            Assert.Contains("good.wav|Save 1: MP3 Audio (.mp3): the MP3 Audio format is not available|Failed", h.Statuses);
            // A file whose extension is not accepted is skipped without any status.
            Assert.DoesNotContain(h.Statuses, s => s.StartsWith("notes.txt"));
            // an unavailable format stops the file's later outputs too
            Assert.Empty(Directory.GetFiles(outDir));

            // an output folder that cannot be made fails that output; the run still ends as usual
            job.RenderList.Clear();
            // The output folder would lie under good.wav, which is a file, so the folder cannot be
            // made.
            job.RenderList.Add(h.Render("Sun AU", "16-bit Big-Endian", Path.Combine(folder, "good.wav", "out"), "_au"));
            // One failed output makes the whole run return Failed.
            Assert.Equal(SfStatus.Failed, h.Engine.Run(job, HostFixture.Files(Path.Combine(folder, "good.wav"))));
            Assert.Contains(h.Statuses, s => s.StartsWith("good.wav|Save failed: ") && s.EndsWith("|Failed"));
            // The run leaves the host's error mode at UserIO.
            Assert.Equal(ForgeErrorMode.UserIO, Script.Forge.ErrorMode);
            Assert.Empty(h.App.OpenFiles);
            // The run ends with a summary line that asks the user to check each file.
            Assert.Equal("Batch job|Job complete|Check the status of each file", h.Statuses[h.Statuses.Count - 1]);
        }
    }

    [Fact]
    public void ErrorsBeforeTheRunCancelIt()
    {
        using (HostFixture h = new HostFixture())
        {
            string src = h.Wav("a.wav", 0.5, 100);
            BatchJob job = new BatchJob();
            // An empty file list cancels the run before any file is touched, with an Error status
            // naming the tab to fix.
            Assert.Equal(SfStatus.Cancelled, h.Engine.Run(job, new FileRegionCollection()));
            Assert.Contains("Error|Add files to the Files tab.|Batch cancelled", h.Statuses);

            string same = Rules.SameAsSource;
            // Cancel is cleared before the engine is run again.
            h.Engine.Cancel = false;
            // With folder and suffix same-as-source but a WAV format, the output name equals the
            // source's, which the engine refuses to write.
            job.RenderList.Add(h.Render("Wave (Microsoft)", "16-bit PCM", same, same));
            h.Engine.Run(job, HostFixture.Files(src));
            Assert.Contains("a.wav|The output file is the source file: not written.|Failed", h.Statuses);
            // the same file named with its extension in capitals
            h.Engine.Run(job, HostFixture.Files(h.Wav("b.WAV", 0.5, 100)));
            Assert.Contains("b.WAV|The output file is the source file: not written.|Failed", h.Statuses);
            Assert.False(File.Exists(Path.Combine(h.Dir, "b.wav")));
        }
    }

    [Fact]
    public void CancelFromProgressStopsTheBatch()
    {
        using (HostFixture h = new HostFixture())
        {
            string a = h.Wav("a.wav", 0.5, 20000), b = h.Wav("b.wav", 0.5, 20000);
            string outDir = Path.Combine(h.Dir, "out");
            BatchJob job = new BatchJob();
            job.RenderList.Add(h.Render("Wave (Microsoft)", "16-bit PCM", outDir, "_x"));
            // CancelAt is given each progress value and asks to cancel from 50 on.
            h.CancelAt = d => d >= 50;

            Assert.Equal(SfStatus.Cancelled, h.Engine.Run(job, HostFixture.Files(a, b)));

            // The output folder may not exist if the cancel came before it was made, so both cases
            // count as nothing written.
            Assert.False(Directory.Exists(outDir) && Directory.GetFiles(outDir).Length > 0);
            Assert.DoesNotContain(h.Statuses, s => s.StartsWith("b.wav"));
            Assert.Empty(h.App.OpenFiles);
        }
    }

    [Fact]
    public void SavedPresetsBindToTheHostAgain()
    {
        using (HostFixture h = new HostFixture())
        {
            string src = h.Wav("a.wav", 0.5, 100);
            string outDir = Path.Combine(h.Dir, "out");
            BatchJob job = new BatchJob();
            // Two effects, one with a named preset and one with none, and an AU output, all saved
            // to the job file and then loaded back.
            job.ProcessList.Add(h.Effect("Normalize", "Peak -6 dB"));
            job.ProcessList.Add(h.Effect("Invert", null));
            job.RenderList.Add(h.Render("Sun AU", "16-bit Big-Endian", outDir, "_n"));
            string jobPath = Path.Combine(h.Dir, "job.bj");
            Assert.True(job.Save(jobPath));

            BatchJob loaded = Engine.LoadJobFromFile(jobPath);
            // Loading finds the effect again in the running app, so Owner is the very object
            // FindEffect returns, and the preset name is restored.
            Assert.Same(h.App.FindEffect("Normalize"), loaded.ProcessList[0].PresetBlob.Owner);
            Assert.Equal("Peak -6 dB", loaded.ProcessList[0].PresetName);
            Assert.False(loaded.ProcessList[1].LoadFailure);
            Assert.Same(h.App.FindRenderer("au", ""), loaded.RenderList[0].PresetBlob.Owner);
            Assert.Equal(SfStatus.Success, h.Engine.Run(loaded, HostFixture.Files(src)));
            byte[] au = File.ReadAllBytes(Path.Combine(outDir, "a_n.au"));
            // The AU file is its 24-byte header and 100 samples of 2 bytes each.
            Assert.Equal(24 + 200, au.Length);
            // A -6 dB peak is 0.50119, and 0.50119 × 32768 is 16423, which Invert makes negative;
            // the high byte comes first.
            Assert.Equal(-16423, (short)(au[24] << 8 | au[25]));   // -0.501 big-endian

            // Putting a name no host effect has where the effect's Guid stood makes that preset
            // fail to bind on load.
            File.WriteAllText(jobPath, File.ReadAllText(jobPath).Replace(h.App.FindEffect("Normalize").Guid, "Reverb"));
            BatchJob broken = Engine.LoadJobFromFile(jobPath);
            Assert.True(broken.ProcessList[0].LoadFailure);
            // A preset that failed to load cancels the run before any file, pointing to the
            // Process tab.
            Assert.Equal(SfStatus.Cancelled, h.Engine.Run(broken, HostFixture.Files(src)));
            Assert.Contains("Error|An effect preset could not be loaded: check the Process tab.|Batch cancelled", h.Statuses);
        }
    }

    [Fact]
    public void RenderFilenamesFollowFolderAndSuffix()
    {
        using (HostFixture h = new HostFixture())
        {
            string src = h.Wav("a.wav", 0.5, 100);
            ISfFileHost file = h.App.OpenFile(src, false, false);
            FileRegion region = new FileRegion(src, SfAudioSelection.All);
            string same = Rules.SameAsSource;

            // With everything same-as-source, the built name is the source path itself.
            Assert.Equal(src, h.Engine.BuildRenderFilename(file, region, h.Render(same, null, same, same)));
            // A null folder keeps the source's folder; the suffix is added to the base name and
            // the extension comes from the AU format.
            Assert.Equal(Path.Combine(h.Dir, "a-x.au"), h.Engine.BuildRenderFilename(file, region, h.Render("Sun AU", null, null, "-x")));
            Preset toFolder = h.Render("Wave (Microsoft)", null, "/out", same);
            toFolder.OutPreserveSubfolders = true;
            // With a folder given and the suffix same-as-source, the name stays a and gets the WAV
            // format's extension inside /out.
            Assert.Equal("/out/a.wav", h.Engine.BuildRenderFilename(file, region, toFolder));

            // A BuildFilenameEvent handler gets the built name in e.sFilename and may replace it;
            // BuildRenderFilename returns whatever the handler left.
            h.Engine.BuildFilenameEvent += (s, e) => e.sFilename = e.sFilename + ".tmp";
            Assert.Equal("/out/a.wav.tmp", h.Engine.BuildRenderFilename(file, region, toFolder));
        }
    }
}
