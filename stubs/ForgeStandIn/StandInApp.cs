// Stand-in for the host audio editor: the application object a script is handed, and the
// editor's error and mode settings.
using System;
using System.Collections;
using System.IO;
using System.Windows.Forms;
using SoundForge;

namespace ForgeStandIn
{
    public class StandInApp : IScriptableApp
    {
        public ArrayList OpenFiles = new ArrayList();
        public EffectList EffectItems = new EffectList(Effect.All());
        public RendererList RendererItems = new RendererList(Renderer.All());
        public StringWriter Output = new StringWriter();

        public void OutputText(string psz)
        {
            Output.WriteLine(psz);
            Console.WriteLine(psz);
        }

        public int LocaleID { get { return 1033; } }

        public SfRectangle WindowRect
        {
            get
            {
                System.Drawing.Rectangle r = Screen.PrimaryScreen.WorkingArea;
                SfRectangle rect = new SfRectangle();
                rect.left = r.Left;
                rect.top = r.Top;
                rect.right = r.Right;
                rect.bottom = r.Bottom;
                return rect;
            }
        }

        // no window of its own: dialogs given it as owner have none
        public IWin32Window Win32Window { get { return null; } }

        /// <summary>
        /// This stub opens only 8- or 16-bit PCM WAV files and fails with NotWave on anything else,
        /// unlike the host editor, which opens other formats such as MP3 too.
        /// </summary>
        public ISfFileHost OpenFile(string pszFileName, bool fReadOnly, bool fNoWindow)
        {
            if (!File.Exists(pszFileName))
                throw new StandInException(StandInException.FileNotFound);
            FileHost file = new FileHost(this, pszFileName);
            OpenFiles.Add(file);
            return file;
        }

        public SfReaderProps GetReaderProps(string pszFileName)
        {
            if (!File.Exists(pszFileName))
                throw new StandInException(StandInException.FileNotFound);
            string form = WavFile.FormType(pszFileName);
            SfReaderProps props = new SfReaderProps();
            props.IsInstrument = form == "sfbk" || form == "DLS ";
            return props;
        }

        public ISfFileHost FindFile(string pszFileName)
        {
            foreach (FileHost f in OpenFiles)
                if (f.Filename == Path.GetFullPath(pszFileName))
                    return f;
            return null;
        }

        public ISfFileHostList Files { get { return new FileList(OpenFiles); } }

        public ISfFileHost CurrentFile
        {
            get { return (OpenFiles.Count > 0) ? (ISfFileHost)OpenFiles[OpenFiles.Count - 1] : null; }
        }

        public ISfEffectList Effects { get { return EffectItems; } }

        public ISfGenericEffect FindEffect(string strNameOrGuid)
        {
            foreach (ISfGenericEffect e in EffectItems)
                if (string.Compare(e.Name, strNameOrGuid, true) == 0 || string.Compare(e.Guid, strNameOrGuid, true) == 0)
                    return e;
            return null;
        }

        public ISfRendererList Renderers { get { return RendererItems; } }

        public ISfRenderer FindRenderer(string strNameOrGuid, string strExtension)
        {
            foreach (ISfRenderer r in RendererItems)
                if (string.Compare(r.Name, strNameOrGuid, true) == 0 || string.Compare(r.Guid, strNameOrGuid, true) == 0
                    || string.Compare(r.Extension, strNameOrGuid, true) == 0 || string.Compare(r.Extension, strExtension, true) == 0)
                    return r;
            return null;
        }

        // Not called by the batch converter.
        public void SetStatusText(string psz) => throw new NotImplementedException();
        public void SetStatusField(int iField, string psz) => throw new NotImplementedException();
        public void RedrawWindows(bool fInvalidate) => throw new NotImplementedException();
        public ISfFileHost NewFile(SfWaveFormat wfx, bool fNoWindow) => throw new NotImplementedException();
        public SfWaveFormat NewFileDefault { get => throw new NotImplementedException(); set => throw new NotImplementedException(); }
        public ISfDataWndList DataWindows => throw new NotImplementedException();
        public ISfDataWnd ActiveWindow => throw new NotImplementedException();
        public ISfDataWnd NewWindow(string pszTitle) => throw new NotImplementedException();
        public SfStatus DoMenuAndWait(string pszCmdName, bool fUseDefaultArguments) => throw new NotImplementedException();
        public SfStatus DoMenu(string pszCmdName, bool fUseDefaultArguments) => throw new NotImplementedException();
        public ISfGenericPreset DoEffect(string strNameOrGuid, object pPresetNameOrData, EffectOptions opt) => throw new NotImplementedException();
        public SfStatus WaitForDoneOrCancel() => throw new NotImplementedException();
        public SfStatus WaitWithProgress(SfProgressCallback pfn) => throw new NotImplementedException();
        public uint ModalPump(IntPtr hwnd, bool fAllowFrameResize) => throw new NotImplementedException();
        public void DoEvents(IntPtr hwnd) => throw new NotImplementedException();
        public void Wait(uint msToWait, bool fModal) => throw new NotImplementedException();
        public ISfGenericPreset Render(string strRenderFilename, string strNameGuidOrExtension, object vTemplate, RenderOptions opt) => throw new NotImplementedException();
        public ISfCDDriveList CDDrives => throw new NotImplementedException();
        public ISfCDDrive FindCDDrive(string strDriveLetter) => throw new NotImplementedException();
        public string GetOpenFilename(string strDefaultFolder) => throw new NotImplementedException();
        public void Exit(CloseOptions opt, int nExitValue) => throw new NotImplementedException();
    }

    public class FileList : ItemList, ISfFileHostList
    {
        public FileList(IEnumerable items) : base(items) {}
        public ISfFileHost this[int index] { get { return (ISfFileHost)items[index]; } }
    }

    public class StandInForge : IScriptableSoundForge
    {
        IScriptableApp app;

        public StandInForge(IScriptableApp appIn)
        {
            app = appIn;
        }

        public IScriptableApp Application { get { return app; } }
        public ForgeErrorMode ErrorMode { get; set; }

        public string GetErrorCodeString(int hr)
        {
            return StandInException.MessageOf(hr);
        }

        public string GetErrorReport(int hr, bool fClearReport)
        {
            return StandInException.MessageOf(hr);
        }

        // Not called by the batch converter.
        public ISfDropList DropList => throw new NotImplementedException();
        public string GetErrorString(uint hr) => throw new NotImplementedException();
        public void AddErrorDetails(string szDetails) => throw new NotImplementedException();
        public object GetObject(Guid iid, IntPtr pArg) => throw new NotImplementedException();
        public int ExitCode { get => throw new NotImplementedException(); set => throw new NotImplementedException(); }
        public bool ExitWhenDone { get => throw new NotImplementedException(); set => throw new NotImplementedException(); }
    }
}
