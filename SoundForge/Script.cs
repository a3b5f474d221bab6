/*
 * Provides static helpers for scripts: conversions between linear gain ratios and decibels with a
 * -96 dB floor, int/uint casts, a folder picker and a filename sanitizer. It also builds modal
 * list and text-input dialogs in code, owned by the host window when no owner is given. A custom
 * marshaler hands a one- or two-dimensional value-type array to native code as a descriptor in
 * task memory that points straight at the pinned managed array. The descriptor stays valid until
 * CleanUpNativeData unpins the array and frees the block. Conversion back to managed objects is
 * not provided.
 */
using System;
using System.IO;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Xml.Serialization;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using SoundForge;

namespace SoundForge
{
#region Generic utilities

/// <summary>
/// SfHelpers -- implementation of utility functions for Forge scripting
/// </summary>
[ComVisible(true)]
[ClassInterface(ClassInterfaceType.AutoDual)]
public class SfHelpers
{
    #region Volume conversion utilities

    /// <summary>
    /// Exact 1 and exact 0 are special-cased, so 0 returns the dBMin floor instead of the negative
    /// infinity Math.Log10(0) gives; other ratios go through 20·log10, e.g. 0.5 gives about -6.02,
    /// and small positive ratios are not clamped, so 1e-6 gives -120 even with dBMin at -96.
    /// </summary>
    static public double RatioTodB(double dRatio, double dBMin)
    {
        if (1 == dRatio)
            return 0;
        else if (0 == dRatio)
            return dBMin;

        return (20 * Math.Log10(dRatio));
    }

    static public double RatioTodB(double dRatio)
    {
        // Uses -96 dB as the floor, the same default the dBToRatio and dBToString overloads use.
        return RatioTodB(dRatio, -96.0);
    }

    /// <summary>
    /// Formats with N2, so separators follow the current culture; 2.0 gives 6.02 dB, and 0 gives
    /// the text -Inf dB rather than a floor number.
    /// </summary>
    static public string RatioTodBString(double dRatio)
    {
        if (1 == dRatio)
            return String.Format("0.00 dB");
        else if (0 == dRatio)
            return String.Format("-Inf dB");

        return String.Format("{0:N2} dB", 20 * Math.Log10(dRatio));
    }

    /// <summary>
    /// Inverse of RatioTodB: anything at or below dBMin becomes 0, so RatioTodB(0), which returns
    /// dBMin, maps back to 0; otherwise the result is 10^(dB/20), e.g. -6 gives about 0.501.
    /// </summary>
    static public double dBToRatio(double dB, double dBMin)
    {
        if (0 == dB)
            return 1.0;
        else if (dB <= dBMin)
            return 0;

        return Math.Pow(10, dB / 20.0);
    }

    static public double dBToRatio(double dB)
    {
        return dBToRatio(dB, -96.0);
    }

    /// <summary>
    /// Uses a strict &lt; against dBMin, so a value equal to the floor prints as -96.00 dB while
    /// dBToRatio turns the same value into 0.
    /// </summary>
    static public string dBToString(double dB, double dBMin)
    {
        if (0 == dB)
            return String.Format("0.00 dB");
        else if (dB < dBMin)
            return String.Format("-Inf dB");

        return String.Format("{0:N2} dB", dB);
    }

    static public string dBToString(double dB)
    {
        return dBToString(dB, -96.0);
    }
    #endregion // Volume conversion utilities

    #region integer conversion utilities
// These conversions help some properties show up reliably in script
// through the COM interfaces.

	static public uint IntToUint(int iVal)
	{
		// A plain cast reinterprets the bits in the default unchecked context, so -1 becomes
		// 4294967295.
		return (uint)iVal;
	}

	static public int UintToInt(uint uVal)
	{
		// The reverse reinterpretation: 4294967295 becomes -1, and any value above int.MaxValue
		// turns negative.
		return (int)uVal;
	}

    #endregion // integer conversion utilities

    #region Directory and filename stuff

    /// <summary>
    /// Returns the chosen path, or null when the dialog ends any way other than OK; a null or empty
    /// starting folder falls back to the C: drive root.
    /// </summary>
    static public string ChooseDirectory(string szDescription, string szDirIn)
    {
	FolderBrowserDialog fbDlg = new FolderBrowserDialog();

	fbDlg.ShowNewFolderButton=true;
	fbDlg.Description=szDescription;
	if( null != szDirIn && "" != szDirIn )
	    fbDlg.SelectedPath=szDirIn;
	else
	    fbDlg.SelectedPath="C:\\";

	// Owned by the host's window, so the picker is modal to it.
	DialogResult dr = fbDlg.ShowDialog(Script.Application.Win32Window);

	if( DialogResult.OK == dr )
	    return fbDlg.SelectedPath;
	return null;
    }


// Characters that are disallowed on fat are generally
// more dis-allowed on NTFS too.  This list comes from
// the fat standard.
//
// FAT filenames can contain the following characters:
// - Letters(a - z; A - Z)
// - Digits(0 - 9)
// - The following special characters:
//       $ # & ' ( ) - @ { } ^ _ ` ~ !
// - Extended ASCII codes 128-255
//
// FAT filenames cannot contain blanks or any of the
// following characters:
//        * + , . / : ; < = ? [ ] " | [blank]
//
// FAT filenames can be used for both uppercase and lowercase
// letters but the filing system always converts them to uppercase.
// For example, you can create a file with the name Myfile.doc
// but the name will appear as MYFILE.DOC.

    
    static public string CleanForFilename(string szName)
    {
	// Swap out some characters for prettier versions that are still ok.

	szName = szName.Replace(':', ';');
	// Together with the colon swap above, these replacements run before the invalid-character
	// pass, so the four characters get readable substitutes rather than underscores, e.g. a:b?c
	// becomes a;b!c.
	szName = szName.Replace('?', '!');
	szName = szName.Replace('*', '+');
	szName = szName.Replace('/', ',');

	// Any remaining character the platform rejects in file names becomes an underscore; the
	// IndexOfAny test skips the per-character Replace loop when none is present.
	char[] achInvalid = Path.GetInvalidFileNameChars();

	if( szName.IndexOfAny( achInvalid ) >= 0 )
	{
	    foreach( char ch in achInvalid )
		szName = szName.Replace(ch, '_');
	}

	return szName;
    }
    #endregion // directory and filename stuff

    #region messagebox stuff

    /// <summary>
    /// Shared by the OK button's Click and the list's DoubleClick; FindForm climbs from the sender
    /// to its dialog, and setting DialogResult to OK is what makes ShowDialog return OK to the
    /// caller.
    /// </summary>
    static private void OnOK_Click(object sender, EventArgs e)
    {
	Form form = ((Control)sender).FindForm();
	form.DialogResult = DialogResult.OK;
	form.Close();
    }

    /// <summary>
    /// Uses the host window as owner.
    /// </summary>
    static public object ChooseItemFromList(string strTitle, object[] list)
    {
	return ChooseItemFromList(Script.Application.Win32Window,
	    strTitle, list);
    }

    /// <summary>
    /// Shows a fixed-size modal list and returns the selected object, or null on Cancel, Esc or
    /// closing; OK with nothing selected also returns null because SelectedItem is null. A null
    /// list throws in the foreach, while an empty one shows an empty box.
    /// </summary>
    static public object ChooseItemFromList(IWin32Window owner,
	string strTitle, object[] list)
    {
	Size szDialogSize = new Size(520, 250);
	Form frmList = new Form();
	frmList.FormBorderStyle = FormBorderStyle.FixedDialog;
	frmList.Text = strTitle;
	frmList.MaximizeBox = false;
	frmList.MinimizeBox = false;
	frmList.StartPosition = FormStartPosition.CenterScreen;
	frmList.ClientSize = szDialogSize;

	Point ptButOffset = new Point(10, 10);
	Size szButSpace = new Size(10, 10);

	ListBox lbChoice = new ListBox();

	// The list fills the dialog less a 10-pixel margin on the left, top and right and a 40-pixel
	// strip at the bottom for the buttons: 520x250 minus 20x50 gives 500x200 at (10,10).
	lbChoice.Size = szDialogSize - new Size(20, 50);
	lbChoice.Location = ptButOffset;
	lbChoice.DoubleClick += new EventHandler(OnOK_Click);
	frmList.Controls.Add(lbChoice);

	lbChoice.Items.Clear();
	foreach(object o in list)
	    lbChoice.Items.Add(o);

	// Buttons are placed from the bottom-right corner: (520,250) less the 10x10 margin and the
	// default 75x23 button size puts Cancel at (435,217), and stepping left by width plus 10 puts
	// OK at (350,217).
	ptButOffset = (Point)(frmList.ClientSize);
	ptButOffset -= szButSpace;

	Button but = new Button();
	ptButOffset -= but.Size;
	but.Text = "Cancel";
	but.Location = ptButOffset;

	Button butCancel = but;
	// As CancelButton it is triggered by Esc and closes the dialog with Cancel, which the caller
	// treats as no choice.
	frmList.CancelButton = but;

	ptButOffset.X -= (but.Width + 10);
	but = new Button();
	but.Text = "OK";
	but.Location = ptButOffset;
	but.Click += new EventHandler(OnOK_Click);

	ptButOffset.X -= (but.Width + 10);
	frmList.Controls.Add(but);
	frmList.Controls.Add(butCancel);
	// Enter presses OK, which goes through OnOK_Click just like a click or double-click.
	frmList.AcceptButton = but;

	// The dialog is disposed once its result is read.
	using (frmList)
	{
	    // SelectedItem is read before the using block disposes the form and its list.
	    DialogResult dr = frmList.ShowDialog(owner);
	    if (DialogResult.OK == dr)
	    {
		return lbChoice.SelectedItem;
	    }
	    return null;
	}
    }

    /// <summary>
    /// Modal prompt with a label over a text box; a null title or prompt gets default text, and the
    /// result is the box's text on OK, possibly empty, or null otherwise.
    /// </summary>
    static public string WaitForInputString(IWin32Window owner,
	string strTitle, string strPrompt, string strDefault, bool fMultiline)
    {
	if( null == strPrompt )
	    strPrompt = "Input Value";
	if( null == strTitle )
	    strTitle = "Waiting for Input";

	// Multiline input gets a 250-pixel-tall dialog and single-line input gets 100; the text box is
	// the dialog less 20x70, so 500x180 or 500x30, placed at (10,24) under the 14-pixel label.
	Size szDialogSize = new Size(520, fMultiline ? 250 : 100);
	Form frmInput = new Form();
	frmInput.FormBorderStyle = FormBorderStyle.FixedDialog;
	frmInput.Text = strTitle;
	frmInput.MaximizeBox = false;
	frmInput.MinimizeBox = false;
	frmInput.StartPosition = FormStartPosition.CenterScreen;
	frmInput.ClientSize = szDialogSize;

	Point ptButOffset = new Point(10, 10);
	Size szButSpace = new Size(10, 10);

	Label lblPrompt = new Label();
	lblPrompt.Text = strPrompt;
	lblPrompt.Width = szDialogSize.Width - ptButOffset.X - szButSpace.Width;
	lblPrompt.Height = 14;
	lblPrompt.Location = ptButOffset;
	frmInput.Controls.Add(lblPrompt);

	ptButOffset.Y += lblPrompt.Height ;

	TextBox txt = new TextBox();
	txt.Size = szDialogSize - new Size(20, 70);
	txt.Location = ptButOffset;
	txt.Multiline = fMultiline;
	txt.Text = strDefault;
	frmInput.Controls.Add(txt);

	// Same bottom-right button layout as the list dialog; for single-line input Cancel lands at
	// (435,67), below the text box, which ends at y 54.
	ptButOffset = (Point)(frmInput.ClientSize);
	ptButOffset -= szButSpace;

	Button but = new Button();
	ptButOffset -= but.Size;
	but.Text = "Cancel";
	but.Location = ptButOffset;

	Button butCancel = but;
	frmInput.CancelButton = but;

	ptButOffset.X -= (but.Width + 10);
	but = new Button();
	but.Text = "OK";
	but.Location = ptButOffset;
	but.Click += new EventHandler(OnOK_Click);

	ptButOffset.X -= (but.Width + 10);
	frmInput.Controls.Add(but);
	frmInput.Controls.Add(butCancel);
	// Enter is bound to OK only for single-line input; in multiline mode no AcceptButton is set,
	// so Enter does not trigger OK.
	if( !fMultiline )
	    frmInput.AcceptButton = but;

	// The dialog is disposed once its result is read.
	using (frmInput)
	{
	    DialogResult dr = frmInput.ShowDialog(owner);
	    if( DialogResult.OK == dr )
		return txt.Text;
	    return null;
	}
    }

    static public string WaitForInputString(string strTitle, string strPrompt,
	string strDefault, bool fMultiline)
    {
	return WaitForInputString(Script.Application.Win32Window,
	    strTitle, strPrompt, strDefault, fMultiline);
    }

    /// <summary>
    /// Title is null, so the dialog shows its default title.
    /// </summary>
    static public string WaitForInputString(string strPrompt,
	string strDefault, bool fMultiline)
    {
	return WaitForInputString(Script.Application.Win32Window,
	    null, strPrompt, strDefault, fMultiline);
    }

    static public string WaitForInputString(string strPrompt,
	string strDefault)
    {
	return WaitForInputString(Script.Application.Win32Window,
	    null, strPrompt, strDefault, false);
    }

    /// <summary>
    /// Starts with an empty, single-line text box and the default title.
    /// </summary>
    static public string WaitForInputString(string strPrompt)
    {
	return WaitForInputString(Script.Application.Win32Window,
	    null, strPrompt, "", false);
    }
    #endregion // messagebox stuff
}

#endregion // Generic utilities

#region Audio Variant marshaling

//
//  Exposing multi-dimensional arrays of variant types in COM interfaces
//  is a very messy business.  The array type is marshaled as an 'object'
//  via a custom marshaler (this file).
//

public class SfAudioArrayMarshaler : ICustomMarshaler
{
    // This is a little structure we use to describe a safe array to the
    // native code

    [StructLayout(LayoutKind.Sequential, Pack = 2)]
    private struct NativeSA
    {
	/// <summary>
	/// The element VARTYPE comes first in this block; the fields from cDims through the two
	/// element-count and lower-bound pairs follow the SAFEARRAY header order, and Pack = 2 fixes
	/// the byte offsets native code reads.
	/// </summary>
	public VarEnum	vtElements;
	public ushort	cDims;
	public ushort	fFeatures;
	public uint	cbElements;
	public uint	cLocks;
	public IntPtr	pvData;
	public uint	cElements0;
	/// <summary>
	/// Lower bounds are never assigned, so both dimensions are zero-based.
	/// </summary>
	public int	lLBound0;
	public uint	cElements1;
	public int	lLBound1;
	public uint	pad0;
	public uint	pad1;
	/// <summary>
	/// Keeps the pinning handle inside the native block, so CleanUpNativeData can recover it from
	/// the pointer alone.
	/// </summary>
	public IntPtr	gch;
    };

    /// <summary>
    /// One instance serves every call; GetInstance ignores the cookie string and creates the
    /// instance on first use.
    /// </summary>
    private static SfAudioArrayMarshaler m_Marshaler;

    public static ICustomMarshaler GetInstance(string szCookie)
    {
        if (null == m_Marshaler)
            m_Marshaler = new SfAudioArrayMarshaler();
        return m_Marshaler;
    }

    /// <summary>
    /// Size of the whole descriptor, handle field included, as laid out with Pack = 2.
    /// </summary>
    public int GetNativeDataSize()
    {
        return Marshal.SizeOf(new NativeSA());
    }

    /// <summary>
    /// Maps the supported primitive element types to VARTYPEs; anything else, including bool, char,
    /// decimal and ulong, yields VT_UNKNOWN, which MarshalManagedToNative rejects.
    /// </summary>
    public static VarEnum TypeToVarType(Type type)
    {
	if (type == typeof(byte))
	    return VarEnum.VT_UI1;
	if (type == typeof(sbyte))
	    return VarEnum.VT_I1;
	if (type == typeof(System.Int16))
	    return VarEnum.VT_I2;
	if (type == typeof(System.UInt16))
	    return VarEnum.VT_UI2;
	if (type == typeof(System.Int32))
	    return VarEnum.VT_I4;
	if (type == typeof(System.UInt32))
	    return VarEnum.VT_UI4;
	if (type == typeof(float))
	    return VarEnum.VT_R4;
	if (type == typeof(double))
	    return VarEnum.VT_R8;
	if (type == typeof(System.Int64))
	    return VarEnum.VT_I8;
	return VarEnum.VT_UNKNOWN;
    }

    /// <summary>
    /// Validates before allocating: a non-array throws, a null argument throws at GetType, rank
    /// above 2 throws, and elements must be one of the mapped value types. For a float[2,1024] the
    /// descriptor gets cDims 2, VT_R4, cbElements 4, cElements0 2 and cElements1 1024.
    /// </summary>
    public IntPtr MarshalManagedToNative(Object ManagedObj)
    {
	IntPtr pNative = IntPtr.Zero;

	Type type = ManagedObj.GetType();
	if (!type.IsArray)
	    throw new ArgumentException("Array required.");

	if (2 < type.GetArrayRank())
	    throw new SafeArrayRankMismatchException(
		"Array must be 1 or 2 dimensional.");

	Type tEl = type.GetElementType();
	if (!tEl.IsValueType)
	    throw new SafeArrayTypeMismatchException(
		"Array elements must be value types");

	VarEnum ve = TypeToVarType(tEl);

	if (ve == VarEnum.VT_UNKNOWN)
	    throw new SafeArrayTypeMismatchException(
		"Array elements of unsupported type.");

	Array a = ManagedObj as Array;

	NativeSA NA = new NativeSA();

	NA.cDims = (ushort)(a.Rank);
	NA.fFeatures = 0x90;  // FADF_AUTO | FADF_HAVEVARTYPE
	NA.cbElements = (uint)(Marshal.SizeOf(tEl));
	NA.vtElements = ve;
	NA.cElements0 = (uint)(a.GetLength(0));

	// For a one-dimensional array cElements1 stays 0.
	if (type.GetArrayRank() == 2)
	    NA.cElements1 = (uint)(a.GetLength(1));

	try
	{
	    pNative = Marshal.AllocCoTaskMem(Marshal.SizeOf(NA));

	    // Pinning keeps the array from moving while native code holds pvData, which points
	    // directly at the managed elements with no copy; the pin lasts until CleanUpNativeData
	    // frees the handle.
	    GCHandle gc = GCHandle.Alloc(a, GCHandleType.Pinned);

	    NA.gch = (IntPtr)gc;
	    NA.pvData = gc.AddrOfPinnedObject();
	    NA.cLocks = 1;

	    // fDeleteOld is false because the freshly allocated block holds no earlier structure to
	    // release.
	    Marshal.StructureToPtr(NA, pNative, false);
	}
	catch
	{
	    // On any failure the task memory and pin are released and the exception is swallowed, so
	    // the caller gets IntPtr.Zero instead of a throw.
	    if (IntPtr.Zero != pNative)
		Marshal.FreeCoTaskMem(pNative);
	    pNative = IntPtr.Zero;

	    GCHandle gc = (GCHandle)NA.gch;
	    if (gc.IsAllocated)
		gc.Free();
	}

	return pNative;
    }

    /// <summary>
    /// Reads the descriptor back from native memory to recover the handle, unpins the array, then
    /// frees the block; a zero pointer, such as a failed MarshalManagedToNative returns, is
    /// ignored.
    /// </summary>
    public void CleanUpNativeData(IntPtr pNative)
    {
	if (IntPtr.Zero == pNative)
	    return;

	NativeSA NA = (NativeSA)Marshal.PtrToStructure(pNative, typeof(NativeSA));

	GCHandle gc = (GCHandle)NA.gch;
	if (gc.IsAllocated)
	    gc.Free();

	Marshal.FreeCoTaskMem(pNative);
    }

    /// <summary>
    /// Only managed-to-native conversion is provided; native data always comes back as null.
    /// </summary>
    public Object MarshalNativeToManaged(IntPtr pNative)
    {
	return null;
    }

    /// <summary>
    /// Nothing to release, since marshaling to native creates no managed copy.
    /// </summary>
    public void CleanUpManagedData(Object ManagedObj)
    {
    }
}
#endregion // Audio Variant marshaling
}
