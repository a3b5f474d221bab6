/*
 * Declares the flag and code enums and the dual COM interface through which managed code drives a
 * CDDB control. Through that interface it initializes the control with cache flags, looks up discs
 * by table of contents or tag ID, and fetches genre, region, role, language and URL lists. It also
 * shows the control's dialogs and does raw HTTP transfers. Most enums are bit sets combined with
 * OR, and CDDBProperty splits each code into a low field part and a high domain byte. Vtable
 * callers depend on member order and IDispatch callers on the DispId numbers, so both must stay as
 * declared.
 */
using System;
using System.Runtime.InteropServices;

namespace GraceNote {
    #region enums for GracenoteCddbCtrl goes here...

    /// <summary>
    /// Bits group by nibble: connect and create in the lowest, write suppression in 0x0F0, lookup
    /// suppression in 0xF00, submission in 0xF000 and update behaviour above that; CACHE_DEFAULT is
    /// zero, so OR-ing it with other flags adds nothing.
    /// </summary>
    [Flags]
    public enum CDDBCacheFlags
    {
	CACHE_DEFAULT		= 0x00000,

	CACHE_DONT_CREATE	= 0x00002,
	CACHE_DONT_CONNECT	= 0x00001,

	/// <summary>
	/// A mask over the whole nibble: (flags &amp; CACHE_DONT_WRITE_ANY) != 0 is true if any write
	/// flag is set, but the three named write flags OR to 0x70, so HasFlag(CACHE_DONT_WRITE_ANY) is
	/// false even with all three set.
	/// </summary>
	CACHE_DONT_WRITE_ANY	= 0x00F0,

	CACHE_DONT_WRITE_MEDIA	= 0x00010,
	CACHE_DONT_WRITE_LIST	= 0x00020,
	CACHE_DONT_WRITE_URL	= 0x00040,

	/// <summary>
	/// Same mask pattern: the three lookup flags OR to 0x700, a subset of 0xF00.
	/// </summary>
	CACHE_NO_LOOKUP_ANY	= 0xF00,

	CACHE_NO_LOOKUP_MEDIA	= 0x00100,
	CACHE_NO_LOOKUP_LIST	= 0x00200,
	CACHE_NO_LOOKUP_URL	= 0x00400,

	/// <summary>
	/// The three submit flags OR to 0x7000; they are listed out of numeric order,
	/// CACHE_SUBMIT_UPDATE being the lowest bit.
	/// </summary>
	CACHE_SUBMIT_ALL	= 0xF000,

	CACHE_SUBMIT_NEW	= 0x02000,
	CACHE_SUBMIT_OFFLINE	= 0x04000,
	CACHE_SUBMIT_UPDATE	= 0x01000,

	CACHE_UPDATE_FUZZY	= 0x10000,
	CACHE_UPDATE_CHECK	= 0x20000,
    }

    /// <summary>
    /// Not marked [Flags]; its values are distinct choices rather than bits meant to be combined.
    /// </summary>
    public enum CDDBTagFlags 
    {
	TAG_MERGE_DEFAULT	= 0x00000,
	TAG_MERGE_ALL		= 0x00001,
	TAG_MERGE_ID_ONLY	= 0x00002,
    }

    /// <summary>
    /// Three groups of three bits: 0x00F for stored info, 0x0F0 for the cache and 0xF00 for
    /// in-memory data, with media, lists and URLs in matching positions, so FLUSH_CACHE_MEDIA |
    /// FLUSH_MEMORY_MEDIA is 0x110.
    /// </summary>
    [Flags]
    public enum CDDBFlushFlags
    {
	FLUSH_DEFAULT		= 0x000,

	FLUSH_USERINFO		= 0x001,
	FLUSH_CLIENTINFO	= 0x002,
	FLUSH_REGISTRY		= 0x004,

	FLUSH_CACHE_MEDIA	= 0x010,
	FLUSH_CACHE_LISTS	= 0x020,
	FLUSH_CACHE_URLS	= 0x040,

	FLUSH_MEMORY_MEDIA	= 0x100,
	FLUSH_MEMORY_LISTS	= 0x200,
	FLUSH_MEMORY_URLS	= 0x400,
    }

    /// <summary>
    /// The same type is passed to and returned from the dialog methods below, so result bits such
    /// as UI_OK, UI_CANCEL and UI_DATA_CHANGED (0x100 to 0x400) share one value space with the mode
    /// and display request bits.
    /// </summary>
    [Flags]
    public enum CDDBUIFlags
    {
	UI_NONE			= 0x0000000,
	UI_READONLY		= 0x0000001,
	UI_EDITMODE		= 0x0000002,
	UI_SUBMITNEW		= 0x0000008,
	UI_FULL			= 0x0001000,
	UI_SHORT		= 0x0002000,
	UI_OK			= 0x0000100,
	UI_CANCEL		= 0x0000200,
	UI_DATA_CHANGED		= 0x0000400,
	UI_DISP_PROGRESS	= 0x0010000,
	UI_DISP_STATIC		= 0x0020000,
	UI_DISP_BONUS		= 0x0040000,
	UI_ENCODING		= 0x0100000,
    }

    /// <summary>
    /// MATCH_NONE starts at 1, so default(CDDBMatchCode), which is 0, matches no named member;
    /// MATCH_CODE_SIZER is -1 once the unchecked cast to int is applied.
    /// </summary>
    public enum CDDBMatchCode
    {
	MATCH_CODE_SIZER	= unchecked((int)(0xFFFFFFFF)),

	MATCH_NONE		= 1,
	MATCH_MULTIPLE		= 2,
	MATCH_EXACT		= 3,
	MATCH_MULTI_EXACT	= 5,
    }

    /// <summary>
    /// Each code is a field bit in the low 24 bits plus a domain in the high byte that
    /// PROP_DomainMask selects; codes with a zero domain and codes with 0x01000000 reuse the same
    /// low bits, so comparisons must use the whole value.
    /// </summary>
    public enum CDDBProperty
    {
	PROP_Default		= 0x00000000,

	/// <summary>
	/// PROP_Id is 0x01000040 and shares its low bits with PROP_SecondaryGenreId (0x40); only the
	/// domain byte tells them apart, since (code &amp; PROP_DomainMask) gives 0x01000000 here but 0
	/// for PROP_SecondaryGenreId.
	/// </summary>
	PROP_Id			= 0x00000040 | 0x01000000,
	PROP_Href		= unchecked((int)(0x01000001)),
	PROP_Certifier		= unchecked((int)(0x00000400)),

	PROP_Name		= unchecked((int)(0x00080000)),

	PROP_Title		= unchecked((int)(0x00000001)),
	PROP_Artist		= unchecked((int)(0x00000002)),
	PROP_Label		= unchecked((int)(0x00000004)),
	PROP_Year		= unchecked((int)(0x00000008)),
	PROP_Notes		= unchecked((int)(0x00000010)),
	PROP_GenreId		= unchecked((int)(0x00000020)),
	PROP_SecondaryGenreId	= unchecked((int)(0x00000040)),
	PROP_RegionId		= unchecked((int)(0x00000080)),

	PROP_TotalInSet		= unchecked((int)(0x00000100)),
	PROP_NumberInSet	= unchecked((int)(0x00000200)),

	PROP_TitleSort		= unchecked((int)(0x00000800)),
	PROP_TitleThe		= unchecked((int)(0x00001000)),

	PROP_ArtistFirstName	= unchecked((int)(0x00002000)),
	PROP_ArtistLastName	= unchecked((int)(0x00004000)),
	PROP_ArtistThe		= unchecked((int)(0x00008000)),

	PROP_StartTrack		= unchecked((int)(0x00100000)),
	PROP_EndTrack		= unchecked((int)(0x00400000)),
	PROP_StartFrame		= unchecked((int)(0x00200000)),
	PROP_EndFrame		= unchecked((int)(0x00800000)),

	PROP_ISRC		= unchecked((int)(0x00040000)),
	PROP_BeatsPerMinute	= unchecked((int)(0x00020000)),

	PROP_Lyrics		= unchecked((int)(0x00010000)),


	/// <summary>
	/// Like PROP_Id, these collide on the low bits with zero-domain codes: PROP_ContentLanguageId
	/// is 0x01000400 against PROP_Certifier's 0x400, and PROP_LanguageId below is 0x01000800
	/// against PROP_TitleSort's 0x800.
	/// </summary>
	PROP_ContentLanguageId  = 0x00000400 | 0x01000000,

	PROP_Description	= unchecked((0x00000004 | 0x01000000)),
	PROP_DisplayLink	= unchecked((0x00000002 | 0x01000000)),
	PROP_RecordingDate	= unchecked((0x00000100 | 0x01000000)),
	PROP_ReleaseDate	= unchecked((0x00000200 | 0x01000000)),

	PROP_LanguageId		= 0x00000800 | 0x01000000,
	PROP_Category		= unchecked((0x00000008 | 0x01000000)),
	PROP_Size		= unchecked((0x00000010 | 0x01000000)),
	PROP_DisplayText	= unchecked((0x00000020 | 0x01000000)),
	PROP_Compilation	= unchecked((0x00000080 | 0x01000000)),
	PROP_ProductCode	= unchecked((0x00001000 | 0x01000000)),
	PROP_YearComposed	= unchecked((0x00002000 | 0x01000000)),

	/// <summary>
	/// 0xFF000000 does not fit a positive int, so the unchecked cast makes it negative; AND-ing a
	/// code with it keeps only the domain byte.
	/// </summary>
	PROP_DomainMask		= unchecked((int)(0xFF000000)),
    }

    #endregion //enums

    #region ICDDBControl definations

    /// <summary>
    /// The GUID identifies the interface to COM; as a dual interface its members are reached both
    /// through vtable slots, which follow declaration order here, and through IDispatch by each
    /// member's DispId, so inserting, removing or reordering members moves vtable slots even when
    /// every DispId stays the same.
    /// </summary>
    [GuidAttribute("F4BAFF01-F907-11D2-8F8F-00C04F4C3B9F")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]

    public interface  ICDDBControl 
    {
    
        #region Methods

	[DispId(1)]
	string Version {get;}

	[DispId(2)]
	int IsRegistered([In] int InvokeDialog);

	[DispId(3)]
	void SetClientInfo(string ClientId,
			   string ClientTag,
			   string ClientVersion,
			   string ClientRegString);

	/// <summary>
	/// DispIds are not assigned in declaration order, so neither sequence can be derived from the
	/// other; check each one on its member.
	/// </summary>
	[DispId(31)]
	ICddbUserInfo GetUserInfo();

	[DispId(4)]
	void SetUserInfo(ICddbUserInfo UserInfo);

	[DispId(32)]
	ICddbOptions GetOptions();

	[DispId(33)]
	void SetOptions(ICddbOptions Options);

	[DispId(5)]
	string GetMediaToc(int MciDeviceId);

	[DispId(6)]
	CDDBMatchCode LookupMediaByToc(string MediaToc, int EventOnCompletion);

	/// <summary>
	/// Returned as a bare IUnknown, so the caller must cast or query it to a specific interface
	/// itself.
	/// </summary>
	[DispId(8)]
	[return : MarshalAs(UnmanagedType.IUnknown)]
	object GetMatchedDiscInfo();

	[DispId(55)]
	ICddbDisc GetMatchedDisc();

	[DispId(56)]
	ICddbDiscs GetMatchedDiscs();

	/// <summary>
	/// Flags is a CDDBCacheFlags bit set marshaled as its int value, and ParentHWND is passed as a
	/// plain 32-bit int.
	/// </summary>
	[DispId(57)]
	void Initialize(int ParentHWND, CDDBCacheFlags Flags);

	[DispId(58)]
	void Shutdown();

	[DispId(59)]
	void SetClientInfoFromHost(string Target, string User, string Password);

	[DispId(34)]
	ICddbDisc InvokeFuzzyMatchDialog(ICddbDiscs Discs);

	[DispId(35)]
	ICddbDisc GetFullDiscInfo(ICddbDisc Disc, int EventOnCompletion);

	[DispId(7)]
	ICddbDisc GetDiscInfo(string MediaId,
			      string MuiId,
			      string RevisionId,
			      string RevisionTag,
			      int EventOnCompletion);

	[DispId(21)]
	int InvokeDiscInfo(string MediaToc,
			   string MediaId,
			   string MuiId,
			   int MciDeviceId);

	[DispId(28)]
	CDDBUIFlags DisplayDiscInfo(ICddbDisc Disc, CDDBUIFlags Flags);

	[DispId(20)]
	ICddbDisc GetSubmitDisc(string MediaToc, string MediaId, string MuiId);

	[DispId(23)]
	int SubmitDisc(ICddbDisc Disc, [In]int EventOnCompletion);

	[DispId(24)]
	int InvokeSubmitDisc(string MediaToc, [In]int MciDeviceId);

	[DispId(9)]
	ICddbGenreList GetGenreList([In] int EventOnCompletion);

	[DispId(10)]
	ICddbGenreTree GetGenreTree(int EventOnCompletion);

	[DispId(11)]
	ICddbGenre GetGenreInfo(string GenreId);

	[DispId(17)]
	ICddbRegionList GetRegionList(int EventOnCompletion);

	[DispId(12)]
	ICddbRegion GetRegionInfo(string RegionId);

	[DispId(19)]
	ICddbRoleList GetRoleList(int EventOnCompletion);

	[DispId(36)]
	ICddbRoleTree GetRoleTree(int EventOnCompletion);

	[DispId(13)]
	ICddbRole GetRoleInfo(string RoleId);

	[DispId(18)]
	ICddbLanguageList GetLanguageList(int EventOnCompletion);

	[DispId(14)]
	ICddbLanguage GetLanguageInfo(string LanguageId);

	[DispId(16)]
	ICddbFieldList GetFieldList(string Target, int EventOnCompletion);

	[DispId(15)]
	ICddbField GetFieldInfo(string Target, string Name);

	[DispId(27)]
	ICddbURLList GetURLList(ICddbDisc Disc, int EventOnCompletion);

	[DispId(37)]
	ICddbURLManager GetURLManager();

	[DispId(38)]
	int UpdateControl(int UpdateNow, int EventOnCompletion);

	[DispId(39)]
	string ServiceStatusURL {get;}

	[DispId(40)]
	string GetServiceStatus();

	[DispId(41)]
	ICddbURL GetCoverURL(ICddbDisc Disc, int EventOnCompletion);

	[DispId(42)]
	string GetUpdateURL();

	[DispId(43)]
	void InvokeAboutCddbDialog();

	[DispId(44)]
	void InvokePopupMenu([In] CDDBUIFlags Flags);

	[DispId(45)]
	CDDBUIFlags InvokeUserRegDialog(ICddbUserInfo UserInfo, CDDBUIFlags Flags);

	[DispId(46)]
	CDDBUIFlags InvokeOptionsDialog(ICddbOptions Options);

	[DispId(47)]
	CDDBUIFlags InvokeNoMatchDialog();

	[DispId(54)]
	void InvokeInfoBrowser(ICddbDisc Disc, ICddbURL URL, CDDBUIFlags Flags);

	[DispId(48)]
	string GetDiscTagId(ICddbDisc Disc, int TrackNum);

	/// <summary>
	/// The matched disc comes back as the return value and the track number through the out
	/// parameter.
	/// </summary>
	[DispId(49)]
	ICddbDisc LookupMediaByTagId(string TagId, int EventOnCompletion, out int TrackNum);

	[DispId(50)]
	ICddbID3TagManager GetTagManager();

	/// <summary>
	/// Request and response bodies cross as raw pointers with separate byte counts; Data and
	/// DataSize are out values set by the control.
	/// </summary>
	[DispId(51)]
	void HttpPost(string URL, string Header, IntPtr PostData, int PostDataSize, out IntPtr Data, out int DataSize);

	[DispId(52)]
	void HttpGet(string URL, string Header, IntPtr GetData, int GetDataSize, out IntPtr Data, out int DataSize);

	/// <summary>
	/// Same request shape as HttpGet, but the response goes to the path in File instead of back
	/// through out parameters.
	/// </summary>
	[DispId(53)]
	void HttpGetFile(string URL, string Header, IntPtr GetData, int GetDataSize, string File);

	[DispId(25)]
	int Cancel();

	[DispId(26)]
	void FlushLocalCache([In] CDDBFlushFlags Flags);

	[DispId(29)]
	void Status();

	[DispId(30)]
	void ServerNoop([In] int EventOnCompletion);

        #endregion // Methods
   }


    #endregion // ICDDBControl definition    
}
