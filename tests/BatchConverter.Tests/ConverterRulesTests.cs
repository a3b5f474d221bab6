/*
 * Checks the converter's rules without running a batch: which file and instrument extensions are
 * accepted in any case, how TaskList orders presets and keeps their Ordinal in step with their
 * place, how Metadata merges its items into a file's summary info and counts the changes, and how
 * a BatchJob with metadata survives a save and a load. Each test builds its own objects, so they
 * share no state, except that the last test writes a fixed file name in the temp folder.
 */
using System.IO;
using SoundForge;
using SoundForge.BatchConverter;
using Xunit;

public class ConverterRulesTests
{
    [Fact]
    public void RulesCheckExtensionsWithoutCase()
    {
        Rules rules = new Rules();
        Assert.True(rules.IsValidFileExtension(@"C:\in\Song.WAV"));
        Assert.False(rules.IsValidFileExtension("notes.txt"));
        Assert.False(rules.IsValidFileExtension("README"));           // no extension
        Assert.False(rules.IsValidInstrumentExtension("piano.s"));    // a part of ".sf2"
        Assert.True(rules.IsValidInstrumentExtension("piano.SF2"));
        Assert.False(rules.IsValidInstrumentExtension("piano.wav"));
        Assert.True(rules.NoCustomTemplate("AU"));
        Assert.False(rules.NoCustomTemplate("wav"));
        Assert.Equal("(Same as source)", Rules.SameAsSource);
    }

    /// <summary>
    /// Builds a preset with the given owner, and with one value used as both suffix and folder;
    /// passing Rules.SameAsSource for both gives a preset that writes back to the source, which
    /// ReorderRenderers moves behind the others.
    /// </summary>
    static Preset Named(string owner, string folder)
    {
        Preset p = new Preset();
        p.OwnerNameText = owner;
        p.OutFileAppend = folder;
        p.OutFolder = folder;
        return p;
    }

    [Fact]
    public void TaskListKeepsOrderAndOrdinals()
    {
        new Rules();
        string same = Rules.SameAsSource;
        TaskList list = new TaskList();
        Preset a = Named("A", "out"), s1 = Named(same, same), b = Named("B", "out"), s2 = Named(same, same);
        list.Add(a); list.Add(s1); list.Add(b); list.Add(s2);

        // Same-as-source presets go to the end and each group keeps its own order, so a, s1, b, s2
        // becomes a, b, s1, s2.
        list.ReorderRenderers();
        Assert.Equal(new[] { a, b, s1, s2 }, new[] { list[0], list[1], list[2], list[3] });

        list.MoveUp(a);                       // first stays first
        // Moving b down swaps it with s1, giving a, s1, b, s2; Ordinal follows the zero-based
        // place, so b is now 2.
        list.MoveDown(b);
        Assert.Same(s1, list[1]);
        Assert.Equal(2, b.Ordinal);
        list.MoveDown(s2);                    // last stays last
        Assert.Same(s2, list[3]);

        // RemoveAt takes the preset, not an index, and renumbers what follows: removing b from a,
        // s1, b, s2 gives back s1 and moves s2 from 3 to 2.
        Assert.Same(s1, list.RemoveAt(b));    // the one before
        Assert.Equal(2, s2.Ordinal);
        // From a, s1, s2, removing a leaves s1, s2 and gives back s1, because no item stood before
        // a.
        Assert.Same(s1, list.RemoveAt(a));    // the new first
        list.RemoveAt(s1);
        Assert.Null(list.RemoveAt(s2));       // empty
    }

    [Fact]
    public void MetadataFillsForcesAndMergesKeywords()
    {
        SfSummaryInfo file = new SfSummaryInfo();
        file.Title = "Old title";
        file.Artist = "Old artist";
        file.Genre = "Jazz";
        file.Keywords = "b; a";

        Metadata meta = new Metadata();
        meta.Title = new Metadata.MetaItem("New title", false);    // file has one: kept
        meta.Artist = new Metadata.MetaItem("New artist", true);   // forced
        meta.Genre = new Metadata.MetaItem("", true);              // forced empty clears
        meta.Album = new Metadata.MetaItem("", false);             // nothing to do
        meta.Copyright = new Metadata.MetaItem("(c)", false);      // file has none: set
        // Keywords are merged rather than forced or kept: the file's "b; a" and the new "a;c" are
        // split on semicolons and trimmed, and come out as one sorted list with a only once.
        meta.Keywords = new Metadata.MetaItem("a;c", false);

        SfSummaryInfo result = meta.GetSummaryInfo(file);
        Assert.Equal("Old title", result.Title);
        Assert.Equal("New artist", result.Artist);
        Assert.Null(result.Genre);
        Assert.Null(result.Album);
        Assert.Equal("(c)", result.Copyright);
        Assert.Equal("a; b; c", result.Keywords);
        Assert.Equal(4, meta.ChangeCount);
        Assert.Equal("Old artist", file.Artist);                    // the source is untouched

        // An empty result is null, not an empty string, even when the inputs hold only semicolons
        // and spaces; when one side is null the other is returned as it is.
        Assert.Null(Metadata.MergeKeywords("", ""));
        Assert.Equal("x", Metadata.MergeKeywords("x", null));
        Assert.Equal("y", Metadata.MergeKeywords(null, "y"));
        Assert.Null(Metadata.MergeKeywords(" ; ", ";"));
    }

    [Fact]
    public void JobWithMetadataSavesAndLoads()
    {
        BatchJob job = new BatchJob();
        job.MetadataSet.Title = new Metadata.MetaItem("Night", true);
        job.MetadataSet.Keywords = new Metadata.MetaItem("live;jazz", false);
        job.MetaChange = true;
        // The same temp file is overwritten on every run.
        string path = Path.Combine(Path.GetTempPath(), "bc-meta-test.bj");

        // Save returns true when the file was written and leaves the job marked as unchanged.
        Assert.True(job.Save(path));
        Assert.False(job.HasChanged);

        BatchJob loaded = BatchJobLoader.LoadFromFile(path);
        Assert.Equal(path, loaded.Filename);
        // Count is the number of metadata items that were set, here Title and Keywords.
        Assert.Equal(2, loaded.MetadataSet.Count);
        Assert.Equal("Night", loaded.MetadataSet.Title.Text);
        Assert.True(loaded.MetadataSet.Title.Force);
        Assert.False(loaded.MetadataSet.Keywords.Force);
        Assert.False(loaded.HasChanged);

        // A file that is not a job makes LoadFromFile return null rather than throw.
        File.WriteAllText(path, "not a job");
        Assert.Null(BatchJobLoader.LoadFromFile(path));
    }
}
