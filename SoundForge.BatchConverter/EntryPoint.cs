/*
 * Runs a batch job inside the host sound editor. FromSoundForge passes the app to StartGUI, which
 * sets the UI culture and shows a modal form; Run is the batch itself. Run queues the input files,
 * then for each file applies every process preset in order, then the metadata set, then every
 * render preset. Run reports only through events: StatusEvent for each step's outcome, TotalEvent
 * for the file counter and ProgressEvent for progress of a host operation. Cancellation is one
 * shared flag, fShouldCancel, set by the Cancel property, by progress handlers and by Run's own
 * checks; ProgressCallback turns it into the host's cancel return value, and Clear resets it
 * between runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Threading;
using System.Text;
using System.Globalization;
using System.Xml.Serialization;

/// <summary>
/// The entry class for the tool.
/// </summary>
public class EntryPoint
{
    /// <summary>
    /// Hands the app object straight to StartGUI, which does nothing when it is null and returns
    /// only after the form has closed.
    /// </summary>
    public void FromSoundForge(SoundForge.IScriptableApp app)
    {
        SoundForge.BatchConverter.Engine.StartGUI(app);
    }
}

namespace SoundForge
{
    namespace BatchConverter
    {
        public class Engine
        {
            /// <summary>
            /// Payload of StatusEvent: filename is the short input name or a label for job-level
            /// messages, fileout is the output path when there is one and otherwise empty, step
            /// describes what was attempted, and status is a localized success or failure word.
            /// </summary>
            public class StatusEventArgs : EventArgs
            {
                public StatusEventArgs(string filename, string fileout, string step, string status)
                {
                    this.filename = filename;
                    this.step = step;
                    this.status = status;
                    this.fileout = fileout;
                }
                public string filename;
                public string fileout;
                public string step;
                public string status;
            }
            public delegate void StatusEventHandler(object sender, StatusEventArgs se);
            public event StatusEventHandler StatusEvent;
            /// <summary>
            /// Raises StatusEvent synchronously and without a null check, so a handler must be
            /// attached before Run or any other caller sends status.
            /// </summary>
            public void SendStatus(string filename, string fileout, string step, string status)
            {
                StatusEventArgs args = new StatusEventArgs(filename, fileout, step, status);
                StatusEvent(this, args);
            }
            public class TotalEventArgs : EventArgs
            {
                public TotalEventArgs(int ixFile, int cTotal)
                {
                    index = ixFile;
                    total = cTotal;
                }
                public int index;
                public int total;
            }
            public delegate void TotalEventHandler(object sender, TotalEventArgs se);
            public event TotalEventHandler TotalEvent;
            /// <summary>
            /// Raises TotalEvent with a 1-based index; Run sends it once per file before opening
            /// that file, so a queue of 3 files that all run yields 1/3, 2/3, 3/3. Like SendStatus,
            /// it needs a subscribed handler.
            /// </summary>
            public void SendTotal(int ixFile, int cTotal)
            {
                TotalEventArgs args = new TotalEventArgs(ixFile, cTotal);
                TotalEvent(this, args);
            }
            /// <summary>
            /// The cancel field enters holding the current cancel flag, and a handler sets it to
            /// true to request cancellation.
            /// </summary>
            public class ProgressEventArgs : EventArgs
            {
                public ProgressEventArgs(double dPercentDoneIn, string strTaskIn, bool fCancel)
                {
                    dPercentDone = dPercentDoneIn;
                    strTask = strTaskIn;
                    cancel = fCancel;
                }
                public double dPercentDone;
                public string strTask;
                public bool cancel;
            }
            public delegate void ProgressEventHandler(object sender, ProgressEventArgs se);
            public event ProgressEventHandler ProgressEvent;
            /// <summary>
            /// Raises ProgressEvent and latches any cancel request. args.cancel starts as the
            /// current flag and only a true result is copied back, so a handler that sets it to
            /// false cannot undo an earlier cancel.
            /// </summary>
            public void SendProgress(double dPercentDone, string strTaskIn)
            {
                ProgressEventArgs args = new ProgressEventArgs(dPercentDone, strTaskIn, fShouldCancel);
                ProgressEvent(this, args);
                if (args.cancel)
                    fShouldCancel = true;
            }
            /// <summary>
            /// Payload of BuildFilenameEvent. sFilename arrives as the computed output path and a
            /// handler may overwrite it, even with null, which Run treats as a failed output.
            /// </summary>
            public class BuildFilenameEventArgs : EventArgs
            {
                public BuildFilenameEventArgs(ISfFileHost fileIn, FileRegion frgnIn, Preset presetIn, ISfRenderer rendIn, string sFileIn)
                {
                    file = fileIn;
                    frgn = frgnIn;
                    preset = presetIn;
                    rend = rendIn;
                    sFilename = sFileIn;
                }
                public ISfFileHost file;
                public FileRegion frgn;
                public Preset preset;
                public ISfRenderer rend;
                public string sFilename;     
            }
            public delegate void BuildFilenameEventHandler(object sender, BuildFilenameEventArgs se);
            public event BuildFilenameEventHandler BuildFilenameEvent;
            /// <summary>
            /// Builds the output path for one render preset: a folder chosen from the OutFolder
            /// rules, then the source name without extension, then OutFileAppend, then the
            /// renderer's extension; BuildFilenameEvent handlers may then replace it. Example:
            /// source C:\Music\a.wav, OutFolder D:\Out, OutFileAppend _hq and extension mp3 give
            /// D:\Out\a_hq.mp3.
            /// </summary>
            public string BuildRenderFilename(ISfFileHost file, FileRegion frgn, Preset pRend)
            {
                string sFilename = frgn.Filename;

                string sOutFolder;
                // A null OutFolder counts the same as SameAsSource, so the output lands beside the
                // source file.
                if (pRend.OutFolder == Rules.SameAsSource || pRend.OutFolder == null)
                {
                    sOutFolder = Path.GetDirectoryName(sFilename);
                }
                else if (!pRend.OutPreserveSubfolders)
                {
                    sOutFolder = pRend.OutFolder;
                }
                else
                {
                    // With subfolders preserved, the source folder minus its root is appended to
                    // OutFolder.
                    string strSourceFolder = Path.GetDirectoryName(sFilename);
                    string strSourceOutFolder = Path.GetDirectoryName(sFilename);
                    // We have a couple of situations here to handle, so we have to 
                    // normalize out the case where the sourcefile is specified with a leading
                    // windows style drive letter followed by ':', and handling them being UNC 
                    // paths with '\\'
                    int index = strSourceOutFolder.IndexOf(@"\");
                    // A drive path C:\Music\Live has its first '\' at position 2 and becomes
                    // \Music\Live. A UNC folder \\srv\share\dir is cut at the '\' found from
                    // position 2 onward, giving \share\dir. Any other form keeps its full text.
                    switch (index)
                    {
                        // UNC path, need to scan past the root of the UNC path before extracting the folder
                        case 0:
                            int indTemp = strSourceOutFolder.IndexOf(@"\", 2);
                            strSourceOutFolder = strSourceOutFolder.Substring(indTemp);
                            break;
                        // Drive letter
                        case 2:
                            strSourceOutFolder = strSourceOutFolder.Substring(index);
                            break;
                    }
                    // The two are equal only when neither root form matched, for example a folder
                    // with no '\' at all; OutFolder is then used as is, with no subfolder added.
                    if (strSourceFolder == strSourceOutFolder)
                    {
                        sOutFolder = pRend.OutFolder;
                    }
                    else
                    {
                        // The stripped folder starts with '\', so that character is dropped when
                        // OutFolder already ends with one. D:\Out\ plus \Music\Live gives
                        // D:\Out\Music\Live, and D:\Out gives the same by plain concatenation.
                        if (pRend.OutFolder.EndsWith(@"\"))
                            strSourceOutFolder = strSourceOutFolder.Substring(1);
                        sOutFolder = pRend.OutFolder + strSourceOutFolder;
                    }
                }

                string sFilenameNoExt = Path.GetFileNameWithoutExtension(sFilename);
                string sFilenameOut = Path.Combine(sOutFolder, sFilenameNoExt);

                // OutFileAppend is a suffix placed before the extension, unless it holds the
                // SameAsSource marker.
                if (pRend.OutFileAppend != Rules.SameAsSource)
                {
                    sFilenameOut += pRend.OutFileAppend;
                }


                // Makes the same renderer choice as Run's render loop: the file's own save format
                // for SameAsSource, otherwise the renderer found from the preset's owner.
                ISfRenderer rend;
                if (pRend.OwnerNameText == Rules.SameAsSource)
                    rend = file.SaveFormat;
                else
                    rend = Script.Application.FindRenderer(pRend.PresetOwner, "");

                string finalName = string.Format("{0}.{1}", sFilenameOut, rend.Extension);
                // All handlers share one args object, so a later handler sees, and can replace,
                // the name set by an earlier one; only the final sFilename is returned.
                if (null != BuildFilenameEvent)
                {
                    BuildFilenameEventArgs se = new BuildFilenameEventArgs(file, frgn, pRend, rend, finalName);
                    BuildFilenameEvent(this, se);
                    finalName = se.sFilename;
                }
                return finalName;
            }
            /// <summary>
            /// Setting this to true stops Run before its next file and makes ProgressCallback tell
            /// the host to cancel the operation under way.
            /// </summary>
            public bool Cancel
            {
                set
                {
                    fShouldCancel = value;
                }
                get
                {
                    return fShouldCancel;
                }
            }
            /// <summary>
            /// Shared cancel flag. Only Clear, the Cancel setter and the constructor clear it, so
            /// it stays set across calls to Run.
            /// </summary>
            protected bool fShouldCancel = false;

            /// <summary>
            /// The last non-empty task text reported by the host, reused when a progress call
            /// arrives with an empty one.
            /// </summary>
            protected string strTask = "";

            public Engine()
            {
                fShouldCancel = false;
                strTask = "";
            }
            /// <summary>
            /// Sets the UI culture of the calling thread only, from a numeric locale ID; other
            /// threads keep their own culture.
            /// </summary>
            public static void SetCulture(int LCID)
            {
                Thread.CurrentThread.CurrentUICulture = new CultureInfo(LCID);
            }
            /// <summary>
            /// Progress hook passed to the host's WaitWithProgress. It forwards the percentage and
            /// the current task to ProgressEvent, then returns -1 to ask the host to cancel once
            /// the flag is set, or 0 to continue. A cancel set by a handler during SendProgress
            /// takes effect in the same call.
            /// </summary>
            public int ProgressCallback(double dPercentDone, string strTaskIn)
            {
                if (strTaskIn.Length > 0)
                    strTask = strTaskIn;

                SendProgress(dPercentDone, strTask);

                if (fShouldCancel == true)
                    return -1;  // cancel
                return 0;
            }
            /// <summary>
            /// Builds the batch form and shows it as a modal dialog positioned over the host
            /// window. Once the form is dismissed, it writes a closing message to the host's
            /// output. Exceptions are rethrown to the host.
            /// </summary>
            public static void StartGUI(IScriptableApp app)
            {
                try
                {
                    if (null == app)
                        return;

                    // Set the correct UI culture.  We have to do this right at the 
                    // beginning of the plug-in before instantiating anything that 
                    // will possibly have localized strings.
                    SetCulture(app.LocaleID);

                    ResourceMgr resMgr = new ResourceMgr();
                    BatchForm form = new BatchForm(app, false);

                    SfRectangle rectWindow = app.WindowRect;
                    Point pt = new Point();
                    // Centers the form horizontally over the host window: left 0, right 1000 and a
                    // 600-wide form give X = 200.
                    pt.X = rectWindow.left + (rectWindow.right - rectWindow.left - form.Width) / 2;
                    // Vertically, a quarter of the spare height is left below the form: top 0,
                    // bottom 800 and a 400-high form give Y = 800 - 400 - 100 = 300, so the form
                    // spans 300 to 700.
                    pt.Y = rectWindow.bottom - form.Height - (rectWindow.bottom - rectWindow.top - form.Height) / 4;
                    form.Location = pt;

                    // Blocks until the form closes, so the closing message is written only after
                    // that.
                    form.ShowDialog();

                    string sMessage = resMgr.GetString("bc.Engine.Closed");
                    app.OutputText(sMessage);
                }
                catch (Exception e)
                {
                    throw e;
                }
            }
            /// <summary>
            /// For a COMException, asks the host to translate its HRESULT and returns that text
            /// when it is non-empty; otherwise returns the exception's own message. Run always
            /// passes true, so the host error state is cleared after each reported failure.
            /// </summary>
            public static string GetFriendlyErr(Exception e, bool fClearErrorState)
            {
                COMException comE = e as COMException;
                if (null != comE)
                {
                    int err = comE.ErrorCode;
                    string sFriendly = Script.Forge.GetErrorCodeString(err);
                    if (fClearErrorState)
                    { // grab the real error state, this clears it
                        Script.Forge.GetErrorReport(err, true);
                    }
                    if (null != sFriendly && "" != sFriendly)
                        return sFriendly;
                }
                return e.Message;
            }
            /// <summary>
            /// Shows a single message box with the exception's details followed by those of its
            /// direct inner exception; deeper inner exceptions are not shown.
            /// </summary>
            public static void DumpException(Exception ex)
            {
                string sBuffer = WriteExceptionInfo(ex);
                string sInner = "";
                if (null != ex.InnerException)
                {
                    sInner = WriteExceptionInfo(ex.InnerException);
                }
                MessageBox.Show(sBuffer + sInner);
            }

            /// <summary>
            /// Formats the message, type, source, stack trace and target site as CRLF-terminated
            /// lines after a header line.
            /// </summary>
            public static string WriteExceptionInfo(Exception ex)
            {
                string title = "--------- Exception Data ---------";
                string message = string.Format("Message: {0}\r\n", ex.Message);
                string type = string.Format("Exception Type: {0}\r\n", ex.GetType().FullName);
                string source = string.Format("Source: {0}\r\n", ex.Source);
                string stackTrace = string.Format("StrackTrace: {0}\r\n", ex.StackTrace);
                string targetSite = string.Format("TargetSite: {0}\r\n", ex.TargetSite);
                string suffix = "\r\n";

                return title + message + type + source + stackTrace + targetSite + suffix;
            }
                        
            /// <summary>
            /// Static pass-through to BatchJobLoader.LoadFromFile.
            /// </summary>
            public static BatchJob LoadJobFromFile(string szFile)
            {
                return BatchJobLoader.LoadFromFile(szFile);
            }
            /// <summary>
            /// Resets the task text and the cancel flag. Run never clears a cancel left over from
            /// an earlier run, so this is the reset between runs.
            /// </summary>
            public void Clear()
            {
                strTask = "";
                fShouldCancel = false;
            }
            /// <summary>
            /// Maps only SfStatus.Success to the success string; Cancelled and every other status
            /// are reported as Failed.
            /// </summary>
            public static string GetStatusString(SfStatus status)
            {
                string strFinalStatus;
                ResourceMgr resMgr = new ResourceMgr();
                switch (status)
                {
                    case SfStatus.Success:
                        strFinalStatus = resMgr.GetString("bc.Success");
                        break;
                    default:
                        strFinalStatus = resMgr.GetString("bc.Failed");
                        break;
                }
                return strFinalStatus;
            }

            /// <summary>
            /// The main routine called by the UI or any other entry point.
            /// </summary>
            public SfStatus Run(BatchJob bj, FileRegionCollection files)
            {
                // Each stage runs only when the earlier stages succeeded for the same file: open,
                // then ProcessList, then MetadataSet, then RenderList, then close.
                IScriptableApp app = Script.Application;
                ResourceMgr resMgr = new ResourceMgr();
                Queue fileQueue = new Queue();
                string sErrorString = resMgr.GetString("bc.ErrorStringStart");

                // Used only to filter files found inside folders by extension; files listed
                // directly are queued without that check.
                Rules rules = new Rules();

                // Check for empty renderlist or processlist, and to make sure 
                // required fields-have-input
                if (files.Count < 1)
                {
                    // An empty file list, render-list errors and process-list errors are each
                    // reported in turn before the single early return, so the user sees every
                    // problem at once.
                    string sSelectFiles = resMgr.GetString("bc.Engine.SelectFiles");
                    SendStatus(sErrorString, "", sSelectFiles, resMgr.GetString("bc.Engine.BatchCancelled"));
                    fShouldCancel = true;
                }
                if (bj.RenderList.CheckForErrors() > 0)
                {
                    SendStatus(sErrorString, "", resMgr.GetString("bc.Engine.CheckSaveTab"),
                                           resMgr.GetString("bc.Engine.BatchCancelled"));
                    fShouldCancel = true;
                }
                if (bj.ProcessList.CheckForErrors() > 0)
                {
                    SendStatus(sErrorString, "", resMgr.GetString("bc.Engine.CheckProcessTab"),
                                            resMgr.GetString("bc.Engine.BatchCancelled"));
                    fShouldCancel = true;
                }
                // Also returns Cancelled, with no status message, when fShouldCancel was already
                // set before Run was called.
                if (fShouldCancel == true)
                    return SfStatus.Cancelled;

                // Folders are expanded one level deep, because Directory.GetFiles lists only the
                // top directory, and each accepted file becomes a whole-file region. Entries that
                // are not folders are queued as given, keeping their own selection and DoNotClose
                // flag.
                foreach (FileRegion fileIn in files)
                {
                    if (fileIn.IsFolder)
                    {
                        string[] folderFiles = Directory.GetFiles(fileIn.Filename);
                        foreach (string filePath in folderFiles)
                        {
                            if (rules.IsValidFileExtension(filePath))
                                fileQueue.Enqueue(new FileRegion(filePath, SfAudioSelection.All));
                        }
                    }
                    else
                    {
                        fileQueue.Enqueue(fileIn);
                    }
                }

                // iterCount is fixed after expansion, so the TotalEvent denominator counts files,
                // not folders.
                int iter = 0;
                int iterCount = fileQueue.Count;

                // lastRunStatus is reset to Success for each file, so the value Run returns is the
                // outcome of the last file handled, not a summary of the batch.
                SfStatus lastRunStatus = SfStatus.Success;
                // Passed as OpenFile's third argument; it is true exactly when the job has at
                // least one render preset.
                bool fKeepOpen = bj.RenderList.Count > 0;

                // Host error dialogs are suppressed during the loop so an unattended batch does
                // not stop on a prompt; UserIO is restored after the loop. Each step catches and
                // reports its own errors, so they do not leave the loop and skip that restore.
                Script.Forge.ErrorMode = ForgeErrorMode.SuppressUserIO;

                while (fileQueue.Count > 0)
                {
                    FileRegion frgn = (FileRegion)fileQueue.Dequeue();
                    string fileOnlyIn = Path.GetFileName(frgn.Filename);
                    string fileInFull = frgn.Filename;
                    ISfFileHost file = null;
                    // Process presets apply to this region's start and length; files expanded from
                    // folders carry the whole-file selection.
                    SfAudioSelection aselectIn = new SfAudioSelection(frgn.ccStart, frgn.ccLength);

                    // Checked before each file, so a cancel raised during the previous file, or
                    // through the Cancel property, ends the loop here with Cancelled.
                    if (fShouldCancel)
                    {
                        lastRunStatus = SfStatus.Cancelled;
                        break;
                    }

                    SendTotal(++iter, iterCount);
                    lastRunStatus = SfStatus.Success;
                    try
                    {
                        // A file that is already open is reused as found rather than opened again.
                        // Only a newly opened file is waited on, and a wait that does not succeed
                        // is reported as an open failure.
                        file = app.FindFile(fileInFull);
                        if (null == file)
                        {
                            file = app.OpenFile(fileInFull, false, fKeepOpen);
                            lastRunStatus = file.WaitForDoneOrCancel();
                            if (SfStatus.Success != lastRunStatus)
                            {
                                SendStatus(fileOnlyIn, "", resMgr.GetString("bc.OpenFile"), resMgr.GetString("bc.Failed"));
                            }
                        }
                    }
                    catch (Exception e)
                    { // open/find probably failed, recover the status code
                        string sFriendlyErr = GetFriendlyErr(e, true);
                        string sShortStat = string.Format(resMgr.GetString("bc.Engine.OpenFailedFmt"), resMgr.GetString("bc.Engine.OpenFailed"), 
                                                                                                       sFriendlyErr);
                        SendStatus(fileOnlyIn, "", sShortStat, resMgr.GetString("bc.Failed"));
                        lastRunStatus = SfStatus.Failed;
                    }

                    // A cancelled open stops the whole batch. A failed open moves on to the next
                    // file without closing anything, because the close below sits inside the
                    // success branch.
                    if (SfStatus.Cancelled == lastRunStatus)
                        break;

                    // If we failed open, don't bother bleeding out errors over and over again...
                    if (SfStatus.Success == lastRunStatus)
                    {
                        for (int ixProc = 0; ixProc < bj.ProcessList.Count; ++ixProc)
                        {
                            Preset pProc = bj.ProcessList[ixProc];
                            string sShortStat = string.Format(resMgr.GetString("bc.Engine.ProcessFmt"), ixProc + 1, pProc.OwnerNameText);
                            try
                            {
                                object presetVar = pProc.PresetBlob;
                                // The preset blob is sent unless it holds no data and the effect
                                // is not a VST; in that case the preset is chosen by name instead.
                                if (pProc.PresetDataSize <= 0 && !pProc.IsVST)
                                    presetVar = pProc.PresetName;
                                file.DoEffect(pProc.PresetOwner, presetVar, aselectIn, EffectOptions.NoDialog);
                                // Waits for the effect while routing progress through
                                // ProgressCallback, which is how a cancel request reaches the
                                // host.
                                lastRunStatus = file.WaitWithProgress(new SfProgressCallback(this.ProgressCallback));
                                // Each process step reports its own status line, with the preset
                                // number counted from 1.
                                SendStatus(fileOnlyIn, "", sShortStat, GetStatusString(lastRunStatus));
                            }
                            catch (Exception e)
                            { // probably just failed during process
                                string sFriendlyErr = GetFriendlyErr(e, true);
                                string sLongStat = string.Format(resMgr.GetString("bc.Engine.ProcessFailedFmt"), ixProc + 1, pProc.OwnerNameText, sFriendlyErr);

                                SendStatus(fileOnlyIn, "", sLongStat, resMgr.GetString("bc.Failed"));
                                lastRunStatus = SfStatus.Failed;
                            }

                            // The first process step that does not succeed ends the chain. Later
                            // presets are skipped, and the Cancelled or Failed status carries into
                            // the checks below.
                            if (SfStatus.Cancelled == lastRunStatus)
                                break;

                            if (SfStatus.Success != lastRunStatus)
                                break;
                        }

                        // Metadata is written only when every process step succeeded.
                        if (lastRunStatus == SfStatus.Success)
                        {
                            try  
                            {
                                // GetSummaryInfo must run before ChangeCount is read, because it
                                // recounts the changes it applies. With no counted change, the
                                // file's summary is left untouched.
                                ISfFileSummaryInfo summy = file.Summary;
                                SfSummaryInfo summyOut = bj.MetadataSet.GetSummaryInfo(summy);
                                if (bj.MetadataSet.ChangeCount > 0)
                                {
                                    file.Summary = summyOut;
                                    SendStatus(fileOnlyIn, "", resMgr.GetString("bc.Engine.UpdateMetadata"), resMgr.GetString("bc.Success"));
                                }
                            }
                            catch (Exception e)
                            { // probably just failed during meta
                                string sFriendlyErr = GetFriendlyErr(e, true);
                                string sShortStat = string.Format(resMgr.GetString("bc.Engine.UpdateMetaFailFmt"), resMgr.GetString("bc.Engine.UpdateMetaFail"), sFriendlyErr);

                                SendStatus(fileOnlyIn, "", sShortStat, resMgr.GetString("bc.Failed"));
                                lastRunStatus = SfStatus.Failed;
                            }
                        }

                        if (lastRunStatus == SfStatus.Success)
                        {
                            // Each render preset is tried in order. A failure does not stop the
                            // next one; only a cancel or an unavailable format does, and
                            // lastRunStatus ends as the status of the last output attempted.
                            for (int ixOut = 0; ixOut < bj.RenderList.Count; ++ixOut)
                            {
                                Preset pOut = bj.RenderList[ixOut];
                                string renderedOut = null;
                                // The whole step is tried, so a renderer that is not found or an
                                // output folder that cannot be made fails this output like a save.
                                try
                                {
                                    ISfRenderer rend;
                                    if (pOut.OwnerNameText == Rules.SameAsSource)
                                        rend = file.SaveFormat;
                                    else
                                        rend = Script.Application.FindRenderer(pOut.PresetOwner, "");

                                    string sShortStat = string.Format(resMgr.GetString("bc.Engine.SaveFmt"), ixOut + 1, pOut.OwnerNameText,
                                                                      rend.Extension);

                                    // The result may be null when a BuildFilenameEvent handler
                                    // cleared the name.
                                    renderedOut = BuildRenderFilename(file, frgn, pOut);
                                    if (null == renderedOut)
                                    { // no write, last said was false
                                        lastRunStatus = SfStatus.Failed;
                                        SendStatus(fileOnlyIn, "", sShortStat, GetStatusString(lastRunStatus));
                                    }
                                    else
                                    { // Possible write...
                                        string strFolderOut = Path.GetDirectoryName(renderedOut);
                                        // Creates the output folder, including any preserved
                                        // subfolders, before writing.
                                        if (!Directory.Exists(strFolderOut))
                                            Directory.CreateDirectory(strFolderOut);

                                        // A format that cannot be used is reported with the output
                                        // name. The break then skips this file's remaining render
                                        // presets and leaves lastRunStatus as it was.
                                        if (rend.IsUpsell)
                                        {
                                            string sFormatErr = string.Format(resMgr.GetString("bc.Engine.FormatErrFmt"), sShortStat, rend.Name);
                                            SendStatus(fileOnlyIn, renderedOut, sFormatErr, resMgr.GetString("bc.Failed"));
                                            break;
                                        }
                                    
                                        // Only when renderer, suffix and folder are all
                                        // SameAsSource is the file saved in place, and the status
                                        // line then names the source path rather than a rendered
                                        // one.
                                        if (pOut.OwnerNameText == Rules.SameAsSource
                                            && pOut.OutFileAppend == Rules.SameAsSource
                                            && pOut.OutFolder == Rules.SameAsSource
                                            )
                                        {
                                            // Simple save the file
                                            file.Save(SaveOptions.NoDialog);
                                            lastRunStatus = file.WaitWithProgress(new SfProgressCallback(this.ProgressCallback));

                                            SendStatus(fileOnlyIn, fileInFull, resMgr.GetString("bc.Engine.SaveSourceFile"),
                                                       GetStatusString(lastRunStatus));
                                        }
                                        else
                                        {
                                            // Rendering over the open source file is refused and
                                            // reported; lastRunStatus stays unchanged. Names are
                                            // compared without case, as file names are.
                                            if (string.Compare(fileInFull, renderedOut, true) == 0)
                                            {
                                                string sLongStat = string.Format(resMgr.GetString("bc.Engine.FileSameError"));
                                                SendStatus(fileOnlyIn, renderedOut, sLongStat, resMgr.GetString("bc.Failed"));
                                            }
                                            else
                                            {
                                                // Any existing file at the output path is deleted
                                                // first, so an earlier output is replaced without a
                                                // prompt.
                                                if (File.Exists(renderedOut))
                                                    File.Delete(renderedOut);

                                                // A same-format render uses the renderer's GUID with
                                                // the default template name. Otherwise the preset
                                                // blob is sent when it is non-empty, and the
                                                // preset's name when it is empty.
                                                if (pOut.OwnerNameText == Rules.SameAsSource)
                                                    file.RenderAs(renderedOut, rend.Guid, resMgr.GetString("bc.DefaultTemplate"), null, RenderOptions.NoDialog);
                                                else
                                                {
                                                    object prendVar = (pOut.PresetBlob.Size > 0) ? (object)pOut.PresetBlob : pOut.PresetName;
                                                    file.RenderAs(renderedOut, pOut.PresetOwner, prendVar, null, RenderOptions.NoDialog);
                                                }
                                                lastRunStatus = file.WaitWithProgress(new SfProgressCallback(this.ProgressCallback));

                                                SendStatus(fileOnlyIn, renderedOut, sShortStat, GetStatusString(lastRunStatus));
                                            }
                                        }
                                    } // end of write attempted code tract
                                }
                                catch (Exception e)
                                { // probably just failed during save
                                    string sFriendlyErr = GetFriendlyErr(e, true);
                                    string sLongStat = string.Format(resMgr.GetString("bc.Engine.SaveFailFmt"), resMgr.GetString("bc.Engine.SaveFail"), sFriendlyErr);

                                    SendStatus(fileOnlyIn, renderedOut, sLongStat, resMgr.GetString("bc.Failed"));
                                    lastRunStatus = SfStatus.Failed;
                                }
                                // Only a cancel stops the remaining outputs here; Failed moves on
                                // to the next render preset.
                                if (SfStatus.Cancelled == lastRunStatus)
                                    break;
                            }
                        }
                        // Files are closed only when the job has any render preset or a cancel is
                        // pending, and never when the region is marked DoNotClose. With an empty
                        // RenderList and no cancel, processed files stay open in the host.
                        if (bj.RenderList.Count > 0 || fShouldCancel)
                        {
                            if (false == frgn.DoNotClose)
                                file.Close(CloseOptions.NoDialog);
                        }
                        // A cancel in any stage of this file ends the batch, after the close
                        // above.
                        if (SfStatus.Cancelled == lastRunStatus)
                            break;
                    }
                }
                // Reached both after normal completion and after every break out of the file loop,
                // so host prompts are always restored.
                Script.Forge.ErrorMode = ForgeErrorMode.UserIO;
                
                // The completion message is sent even when the batch was cancelled partway
                // through.
                SendStatus(resMgr.GetString("bc.Engine.BatchJob"), "", resMgr.GetString("bc.Engine.JobComplete"), resMgr.GetString("bc.Engine.CheckStatus"));

                return lastRunStatus;
            }
        }
    }
}
