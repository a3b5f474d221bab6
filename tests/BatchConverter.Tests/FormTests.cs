/*
 * Drives the BatchForm and RenderOptionsForm dialogs through their controls while they are shown
 * modally. ShowDialog blocks, so each test first queues its steps with WhenShown; a Forms timer on
 * the same UI thread finds the visible form, runs the steps and ends the dialog, and the test
 * checks what it captured once ShowDialog returns. Private controls and handlers are reached by
 * name through reflection with Field and Call, so renaming one of them in a form breaks these
 * tests.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Drawing;
using System.Windows.Forms;
using Timer = System.Windows.Forms.Timer;
using ForgeStandIn;
using SoundForge;
using SoundForge.BatchConverter;
using Xunit;

public class FormTests
{
    static T Field<T>(object o, string name)
    {
        // Reads a private instance field by name; an unknown name gives a null FieldInfo, and the
        // call throws.
        return (T)o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
    }

    static void Call(object o, string name, params object[] args)
    {
        // Invokes a private instance method, used to raise event handlers the way the UI would.
        o.GetType().GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(o, args);
    }

    // Runs the action once the modal form of the given type shows; the action ends the dialog.
    static void WhenShown<TForm>(Action<TForm> act) where TForm : Form
    {
        // A Forms timer ticks through the message loop that ShowDialog runs, on the UI thread, so
        // the action can use the form directly.
        Timer timer = new Timer();
        timer.Interval = 50;
        timer.Tick += (s, e) =>
        {
            foreach (Form f in Application.OpenForms)
                if (f is TForm && f.Visible)
                {
                    // Stopping first keeps a later tick from running the action again, for
                    // instance while a click inside it runs a nested message loop.
                    timer.Stop();
                    act((TForm)f);
                    return;
                }
        };
        timer.Start();
    }

    [Fact]
    public void StartOpensTheWindowOverTheHostAndSaysClosed()
    {
        using (HostFixture h = new HostFixture())
        {
            Point location = Point.Empty;
            Size size = Size.Empty;
            WhenShown<BatchForm>(f => { location = f.Location; size = f.Size; f.Close(); });

            // FromSoundForge returns only after the timer has closed the window.
            new EntryPoint().FromSoundForge(h.App);

            SfRectangle r = h.App.WindowRect;
            // The window is centred across the host: for a host from 0 to 1000 and a form 400
            // wide, X is (1000 − 400) / 2 = 300.
            Assert.Equal(r.left + (r.right - r.left - size.Width) / 2, location.X);
            // The window's bottom edge sits a quarter of the spare height above the host's bottom:
            // for a host from 0 to 800 and a form 400 tall, Y is 800 − 400 − 100 = 300.
            Assert.Equal(r.bottom - size.Height - (r.bottom - r.top - size.Height) / 4, location.Y);
            Assert.Contains("Batch Converter closed.", h.App.Output.ToString());
        }
    }

    [Fact]
    public void TheWindowRunsTheBatchOverTheHostsFiles()
    {
        using (HostFixture h = new HostFixture())
        {
            // Markers at 100 and 300 split the 500 samples into three regions once the Markers
            // argument asks for it.
            h.App.OpenFile(h.Wav("a.wav", 0.5, 500, 100, 0, "m1", 300, 0, "m2"), false, false);
            BatchJob job = new BatchJob();
            job.RenderList.Add(h.Render("Sun AU", "16-bit Big-Endian", Path.Combine(h.Dir, "out"), "_au"));
            job.Save(Path.Combine(h.Dir, "night.bj"));
            // Both values are set before the form is built: Job names the job without its .bj, and
            // Markers asks for the open file split at its markers.
            Script.Directory = h.Dir;
            Script.Args = new ScriptArgs("Job=night&Markers");
            BatchForm form = new BatchForm(h.App, false);
            int files = 0, statuses = 0;
            WhenShown<BatchForm>(f =>
            {
                files = Field<ListView>(f, "listViewFiles").Items.Count;
                Assert.Equal("Batch Converter - night.bj", f.Text);
                // PerformClick returns only after the batch has ended, so the status rows can be
                // counted straight away.
                Field<Button>(f, "btnRunBatch").PerformClick();
                statuses = Field<ListView>(f, "listViewStatus").Items.Count;
                f.Close();
            });
            form.ShowDialog();

            Assert.Equal(3, files);                    // [0,100) [100,300) [300,500)
            Assert.True(File.Exists(Path.Combine(h.Dir, "out", "a_au.au")));
            Assert.Equal(4, statuses);                 // three saves and the job's end
            Assert.Single(h.App.OpenFiles);            // a file the host had open stays open
        }
    }

    [Fact]
    public void FilesAndProcessTabsEditTheJob()
    {
        using (HostFixture h = new HostFixture())
        {
            h.App.OpenFile(h.Wav("b.wav", 0.5, 3000), false, false);
            h.App.OpenFile(h.Wav("a.wav", 0.5, 100), false, false);
            BatchForm form = new BatchForm(h.App, false);
            string[] names = null;
            string[] effects = null;
            string pattern = null;
            WhenShown<BatchForm>(f =>
            {
                ListView files = Field<ListView>(f, "listViewFiles");
                // Clicking the first column header sorts the files by name, so a.wav, opened
                // second, comes first.
                Call(f, "listViewFiles_ColumnClick", files, new ColumnClickEventArgs(0));
                names = new[] { files.Items[0].Text, files.Items[1].Text };
                files.Items[0].Selected = true;
                Field<Button>(f, "btnRemove").PerformClick();
                // a dropped folder, then F2 and Escape: its file pattern stays
                Call(f, "BatchForm_DragDrop", f, new DragEventArgs(new DataObject(DataFormats.FileDrop, new[] { h.Dir }), 0, 0, 0, DragDropEffects.Copy, DragDropEffects.Copy));
                // An index alone leaves Label null, which is what cancelling the edit with Escape
                // raises.
                Call(f, "listViewFiles_AfterLabelEdit", files, new LabelEditEventArgs(1));
                pattern = ((FileRegion)files.Items[1].Tag).FileExt;

                // Index 1 is the Process tab.
                Field<TabControl>(f, "tabMain").SelectedIndex = 1;
                ComboBox pick = Field<ComboBox>(f, "comboBoxEffects");
                // Invert is added twice and one row is then removed, leaving one; Invert has no
                // preset, so its settings column reads (no settings).
                foreach (string effect in new[] { "Invert", "Invert" })
                {
                    pick.SelectedItem = effect;
                    Field<Button>(f, "btnAddEffect").PerformClick();
                }
                Field<Button>(f, "btnRemoveEffect").PerformClick();
                ListView list = Field<ListView>(f, "listViewEffects");
                effects = new[] { list.Items.Count.ToString(), list.Items[0].SubItems[1].Text, list.Items[0].SubItems[2].Text };
                f.CurrentJob.Saved();
                f.Close();
            });
            form.ShowDialog();

            Assert.Equal(new[] { "a.wav", "b.wav" }, names);
            // After a.wav was removed and the folder dropped, the list holds b.wav and the folder.
            Assert.Equal(2, Field<FileRegionCollection>(form, "fileList").Count);    // a file and the folder
            Assert.Equal("*.*", pattern);
            Assert.Equal(new[] { "1", "Invert", "(no settings)" }, effects);
            Assert.DoesNotContain("Mute", Field<ComboBox>(form, "comboBoxEffects").Items.Cast<string>());
            Assert.DoesNotContain("Noise Reduction", Field<ComboBox>(form, "comboBoxEffects").Items.Cast<string>());
        }
    }

    [Fact]
    public void EditBatchJobGivesBackAnEditedCopyOrNull()
    {
        using (HostFixture h = new HostFixture())
        {
            BatchJob job = new BatchJob();
            job.ProcessList.Add(h.Effect("Volume", "-3 dB"));
            WhenShown<BatchForm>(f =>
            {
                Field<TextBox>(f, "txtBoxTitle").Text = "Edited";
                Field<Button>(f, "btnRunBatch").PerformClick();
            });
            // With the run button, EditBatchJob returns a new job that holds the edits and leaves
            // the job it was given as it was.
            BatchJob edited = BatchForm.EditBatchJob(null, job);
            Assert.NotSame(job, edited);
            Assert.Equal("Edited", edited.MetadataSet.Title.Text);
            Assert.Null(job.MetadataSet.Title);
            Assert.Equal("-3 dB", edited.ProcessList[0].PresetName);

            // Closing without the run button gives back null.
            WhenShown<BatchForm>(f => Field<Button>(f, "btnClose").PerformClick());
            Assert.Null(BatchForm.EditBatchJob(null, job));
        }
    }

    [Fact]
    public void RenderOptionsGiveBackThePresetOnOK()
    {
        using (HostFixture h = new HostFixture())
        {
            RenderOptionsForm form = new RenderOptionsForm(new Preset(), false);
            // The three same-as-source choices make the preset's format, suffix and folder all
            // Rules.SameAsSource, and on OK the form passes the preset back in Tag.
            WhenShown<RenderOptionsForm>(f =>
            {
                Field<RadioButton>(f, "radioFormatSame").Checked = true;
                Field<RadioButton>(f, "radioFileNameSame").Checked = true;
                Field<RadioButton>(f, "radioFolderSame").Checked = true;
                Field<Button>(f, "btnOK").PerformClick();
            });
            Assert.Equal(DialogResult.OK, form.ShowDialog());
            Preset same = (Preset)form.Tag;
            Assert.Equal(Rules.SameAsSource, same.OwnerNameText);
            Assert.Equal(Rules.SameAsSource, same.OutFileAppend);
            Assert.Equal(Rules.SameAsSource, same.OutFolder);

            Preset start = new Preset();
            start.OutFolder = "?";
            form = new RenderOptionsForm(start, false);
            WhenShown<RenderOptionsForm>(f =>
            {
                Field<TextBox>(f, "textBoxFileNameAppend").Text = "_x";
                Field<TextBox>(f, "textBoxFolder").Text = h.Dir;
                Field<CheckBox>(f, "checkBoxPreserveSource").Checked = true;
                Field<Button>(f, "btnOK").PerformClick();
            });
            Assert.Equal(DialogResult.OK, form.ShowDialog());
            Preset typed = (Preset)form.Tag;
            // With no format in the preset, the form ends with MP3 Audio and its Default Template
            // chosen.
            Assert.Equal("MP3 Audio", typed.OwnerNameText);
            Assert.Equal("Default Template", typed.PresetName);
            Assert.Equal("_x", typed.OutFileAppend);
            Assert.Equal(h.Dir, typed.OutFolder);
            Assert.True(typed.OutPreserveSubfolders);
        }
    }
}
