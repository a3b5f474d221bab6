/*
 * Builds and runs a batch job in a Windows Forms window: source files, folders and marker-cut
 * regions go into fileList, while the ordered effect presets, output renderers and metadata
 * entries go into the BatchJob held in bj. Each edit changes bj first, and a guiUpdate* method
 * then rebuilds the matching list view from it. The metadata boxes are copied into bj only by
 * guiFinalizeMetadata, which runs before a save, a run or OK. guiRunBatchJob passes bj and
 * fileList to Engine.Run, and the engine's status, total and progress events update the Status
 * tab, the counter label and the progress bar. Setting EditBatchOnly turns the form into a modal
 * job editor, which EditBatchJob uses to edit a copy of a job and return it on OK.
 */
using System;
using System.Windows.Forms;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.IO;

using SoundForge;


namespace SoundForge.BatchConverter
{
	/// <summary>
	/// Main batch window. It also serves as a modal editor for a job when EditBatchOnly is set.
	/// </summary>
	public class BatchForm : System.Windows.Forms.Form
	{
        /// <summary>
        /// Designer-created controls. InitializeComponent applies their text, layout and help flags
        /// from the form's resources and wires their event handlers.
        /// </summary>
        private System.Windows.Forms.TabControl tabMain;
        private System.Windows.Forms.TabPage tabPgFiles;
        private System.Windows.Forms.TabPage tabPgProcess;
        private System.Windows.Forms.TabPage tabPgRender;
        private System.Windows.Forms.ListView listViewFiles;
        private System.Windows.Forms.Button btnFileAdd;
        private System.Windows.Forms.Button btnAddFolder;
        private System.Windows.Forms.OpenFileDialog openFile;
        private System.Windows.Forms.ColumnHeader headFile;
        private System.Windows.Forms.ColumnHeader headFolder;
        private System.Windows.Forms.ColumnHeader headSize;
        private System.Windows.Forms.ColumnHeader headModifyDate;
        private System.Windows.Forms.FolderBrowserDialog chooseFolder;
        private System.Windows.Forms.Button btnRemove;
        private System.Windows.Forms.ComboBox comboBoxEffects;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ColumnHeader columnHeader2;
        private System.Windows.Forms.ColumnHeader columnHeader3;
        private System.Windows.Forms.ColumnHeader columnHeader4;
        private System.Windows.Forms.ListView listViewEffects;
        private System.Windows.Forms.ColumnHeader columnHeader5;
        private System.Windows.Forms.ColumnHeader columnHeader6;
        private System.Windows.Forms.Button btnChangePreset;
        private System.Windows.Forms.Button btnMoveUp;
        private System.Windows.Forms.ColumnHeader colOrdinal;
        private System.Windows.Forms.Button btnMoveDown;
        private System.Windows.Forms.Button btnRemoveEffect;
        /// <summary>
        /// Static, so one reference is shared by every BatchForm. guiShowRenderOptions creates a
        /// new options form in it on each call and disposes it afterwards.
        /// </summary>
        private static RenderOptionsForm RenderForm = null;
        private System.Windows.Forms.Button btnAddEffect;
        private System.Windows.Forms.Button btnAddRenderer;
        private System.Windows.Forms.Button btnChangeRenderer;
        private System.Windows.Forms.ListView listViewRenderers;
        private System.Windows.Forms.ColumnHeader colFileFormat;
        private System.Windows.Forms.ColumnHeader colTemplate;
        private System.Windows.Forms.ColumnHeader colFileName;
        private System.Windows.Forms.ColumnHeader colFileFolder;
        private System.Windows.Forms.ColumnHeader colPreserve;
        private System.Windows.Forms.Button btnRemoveRender;
        private System.Windows.Forms.Button btnRunBatch;
        private System.Windows.Forms.TabPage tabPgStatus;
        private System.Windows.Forms.ColumnHeader colFile;
        private System.Windows.Forms.ColumnHeader colStatus;
        private System.Windows.Forms.ListView listViewStatus;
        private System.Windows.Forms.ColumnHeader colFileOut;
        private System.Windows.Forms.ColumnHeader colStep;
        private System.Windows.Forms.SaveFileDialog saveFile;
        private System.Windows.Forms.StatusBar statusBarMain;
        private System.Windows.Forms.Label lblEffect;
        private System.Windows.Forms.OpenFileDialog openBatchJob;
        private System.Windows.Forms.ToolBar toolBar;
        private System.Windows.Forms.ToolBarButton toolOpen;
        private System.Windows.Forms.ToolBarButton toolNew;
        private System.Windows.Forms.ToolBarButton toolSave;
        private System.Windows.Forms.ToolBarButton toolSaveAs;
        private System.Windows.Forms.ToolBarButton toolSep1;
        private System.Windows.Forms.ToolBarButton toolAbout;
        private System.Windows.Forms.ToolBarButton toolHelp;
        private System.Windows.Forms.HelpProvider helpProvider;
        private System.Windows.Forms.Button btnCancelJob;
        private System.Windows.Forms.ProgressBar progressBarStatus;
        private System.Windows.Forms.Label lblStatus;
        private System.Windows.Forms.Label lblTotal;
        private System.Windows.Forms.ImageList imageList;
        private System.Windows.Forms.TabPage tabPgMetadata;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.TextBox txtBoxSubject;
        private System.Windows.Forms.CheckBox chkBoxSubject;
        private System.Windows.Forms.TextBox txtBoxGenre;
        private System.Windows.Forms.CheckBox chkBoxGenre;
        private System.Windows.Forms.TextBox txtBoxTrackNo;
        private System.Windows.Forms.CheckBox chkBoxTrackNo;
        private System.Windows.Forms.TextBox txtBoxCreationDate;
        private System.Windows.Forms.CheckBox chkBoxCreationDate;
        private System.Windows.Forms.TextBox txtBoxCopyright;
        private System.Windows.Forms.CheckBox chkBoxCopyright;
        private System.Windows.Forms.TextBox txtBoxArtist;
        private System.Windows.Forms.TextBox txtBoxTitle;
        private System.Windows.Forms.CheckBox chkBoxTitle;
        private System.Windows.Forms.CheckBox chkBoxArtist;
        private System.Windows.Forms.TextBox txtBoxAlbum;
        private System.Windows.Forms.TextBox txtBoxEngineer;
        private System.Windows.Forms.CheckBox chkBoxAlbum;
        private System.Windows.Forms.CheckBox chkBoxEngineer;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.TextBox txtBoxLocation;
        private System.Windows.Forms.CheckBox chkBoxLocation;
        private System.Windows.Forms.CheckBox chkBoxWebPage;
        private System.Windows.Forms.TextBox txtBoxComments;
        private System.Windows.Forms.CheckBox chkBoxComments;
        private System.Windows.Forms.Label label17;
        private System.Windows.Forms.Label label18;
        private System.Windows.Forms.TextBox txtBoxKeywords;
        private System.Windows.Forms.CheckBox chkBoxKeywords;
        private System.Windows.Forms.TextBox txtBoxWebPage;
        private System.Windows.Forms.Button btnClose;

		/// <summary>
		/// Container for components that are not controls, here the toolbar image list. Dispose
		/// releases it, and the base class disposes the controls.
		/// </summary>
		private System.ComponentModel.IContainer components;

    /// <summary>
    /// Current sort direction of the file list. It flips when the same column is clicked again.
    /// </summary>
    private SortOrder Sorting = SortOrder.None;


		/// <summary>
		/// Sources to convert. This list is not part of bj, so saving, opening or clearing a job
		/// leaves it untouched. It is passed next to bj to Engine.Run.
		/// </summary>
		FileRegionCollection fileList = new FileRegionCollection();
        /// <summary>
        /// The job being edited. guiUpdateFromFile and the CurrentJob setter replace the reference,
        /// while guiNewBatchJob clears the same object in place.
        /// </summary>
        BatchJob bj = new BatchJob();


		/// <summary>
		/// Supplies the accepted file extensions, the instrument extensions and the names of
		/// effects hidden from the effect picker.
		/// </summary>
		Rules batchRules = new Rules();
	    /// <summary>
	    /// Runs the job. The constructor subscribes to its events once, and guiRunBatchJob resets
	    /// and reads its Cancel flag around each run.
	    /// </summary>
	    Engine engine = new Engine();

        /// <summary>
        /// Source of every localized "bc.*" string used for titles, prompts and list texts.
        /// </summary>
        ResourceMgr rm = new ResourceMgr();

        string m_strRunBatchBtnText = null;

        /// <summary>
        /// Read by EditBatchOnly; switching it rewires Load, Closing and the run button handlers.
        /// </summary>
        private bool m_fEditBatchOnly = false;

        /// <summary>
        /// Effect names are gathered before InitializeComponent creates the combo box.
        /// EditBatchOnly is set only after it, because that setter changes controls that must
        /// already exist.
        /// </summary>
        public BatchForm(IScriptableApp forge, bool fEditBatchOnly)
		{
			ArrayList arBJEffects = new ArrayList();

            // Only effects that are not upsells and are not named in Rules.EffectsIgnore go into
            // the effect picker.
            foreach (ISfGenericEffect effect in forge.Effects)
            {
                // Names are compared with an exact, case-sensitive IndexOf against the ignore
                // list.
                if (!effect.IsUpsell)
                {
                    int itm = batchRules.EffectsIgnore.IndexOf(effect.Name);
                    if (-1 == itm)
                        arBJEffects.Add(effect.Name);
                }
            }


            //
            // Init the main window
            //
            InitializeComponent();

            // Is it the dialog or the full, zoomed-out window?
            if (fEditBatchOnly)
                this.EditBatchOnly = true;

            // These handlers write straight into labels, the status list and the progress bar, so
            // they need the controls created above.
            engine.StatusEvent += new Engine.StatusEventHandler(bjStatus_StatusEvent);
            engine.TotalEvent += new Engine.TotalEventHandler(bjStatus_TotalEvent);
            engine.ProgressEvent += new Engine.ProgressEventHandler(bjStatus_ProgressEvent);

            // Setting SelectedIndex = 0 below throws if no effect passed the filter above.
            arBJEffects.Sort();
            // The names go in already sorted, so the drop-down shows them alphabetically and index
            // 0 is the first name in that order.
            for(int i=0; i<arBJEffects.Count; i++)
            {
                comboBoxEffects.Items.Add(arBJEffects[i]);
            }
        
            comboBoxEffects.SelectedIndex = 0;
            // The form starts with an empty metadata table, so every metadata box is blank and
            // unchecked.
            bj.MetadataSet.Clear();
            // This also clears MetaChange after the boxes are blanked, so the new form does not
            // start with a changed job.
            guiUpdateMetadata();
        }


		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// When disposing is false, only the base class runs its cleanup.
			if( disposing )
			{
				if( components != null )
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BatchForm));
            this.tabMain = new System.Windows.Forms.TabControl();
            this.tabPgFiles = new System.Windows.Forms.TabPage();
            this.btnAddFolder = new System.Windows.Forms.Button();
            this.btnFileAdd = new System.Windows.Forms.Button();
            this.btnRemove = new System.Windows.Forms.Button();
            this.listViewFiles = new System.Windows.Forms.ListView();
            this.headFile = new System.Windows.Forms.ColumnHeader();
            this.headFolder = new System.Windows.Forms.ColumnHeader();
            this.headSize = new System.Windows.Forms.ColumnHeader();
            this.headModifyDate = new System.Windows.Forms.ColumnHeader();
            this.tabPgProcess = new System.Windows.Forms.TabPage();
            this.lblEffect = new System.Windows.Forms.Label();
            this.btnRemoveEffect = new System.Windows.Forms.Button();
            this.btnMoveDown = new System.Windows.Forms.Button();
            this.btnMoveUp = new System.Windows.Forms.Button();
            this.btnChangePreset = new System.Windows.Forms.Button();
            this.listViewEffects = new System.Windows.Forms.ListView();
            this.colOrdinal = new System.Windows.Forms.ColumnHeader();
            this.columnHeader5 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader6 = new System.Windows.Forms.ColumnHeader();
            this.btnAddEffect = new System.Windows.Forms.Button();
            this.comboBoxEffects = new System.Windows.Forms.ComboBox();
            this.tabPgMetadata = new System.Windows.Forms.TabPage();
            this.label18 = new System.Windows.Forms.Label();
            this.txtBoxComments = new System.Windows.Forms.TextBox();
            this.chkBoxComments = new System.Windows.Forms.CheckBox();
            this.label17 = new System.Windows.Forms.Label();
            this.txtBoxWebPage = new System.Windows.Forms.TextBox();
            this.chkBoxWebPage = new System.Windows.Forms.CheckBox();
            this.label16 = new System.Windows.Forms.Label();
            this.txtBoxLocation = new System.Windows.Forms.TextBox();
            this.chkBoxLocation = new System.Windows.Forms.CheckBox();
            this.label15 = new System.Windows.Forms.Label();
            this.label14 = new System.Windows.Forms.Label();
            this.label13 = new System.Windows.Forms.Label();
            this.label12 = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.txtBoxKeywords = new System.Windows.Forms.TextBox();
            this.chkBoxKeywords = new System.Windows.Forms.CheckBox();
            this.label6 = new System.Windows.Forms.Label();
            this.txtBoxSubject = new System.Windows.Forms.TextBox();
            this.chkBoxSubject = new System.Windows.Forms.CheckBox();
            this.label7 = new System.Windows.Forms.Label();
            this.txtBoxGenre = new System.Windows.Forms.TextBox();
            this.chkBoxGenre = new System.Windows.Forms.CheckBox();
            this.label8 = new System.Windows.Forms.Label();
            this.txtBoxTrackNo = new System.Windows.Forms.TextBox();
            this.chkBoxTrackNo = new System.Windows.Forms.CheckBox();
            this.label9 = new System.Windows.Forms.Label();
            this.txtBoxCreationDate = new System.Windows.Forms.TextBox();
            this.chkBoxCreationDate = new System.Windows.Forms.CheckBox();
            this.label10 = new System.Windows.Forms.Label();
            this.txtBoxCopyright = new System.Windows.Forms.TextBox();
            this.chkBoxCopyright = new System.Windows.Forms.CheckBox();
            this.label5 = new System.Windows.Forms.Label();
            this.txtBoxAlbum = new System.Windows.Forms.TextBox();
            this.chkBoxAlbum = new System.Windows.Forms.CheckBox();
            this.label4 = new System.Windows.Forms.Label();
            this.txtBoxEngineer = new System.Windows.Forms.TextBox();
            this.chkBoxEngineer = new System.Windows.Forms.CheckBox();
            this.label3 = new System.Windows.Forms.Label();
            this.txtBoxArtist = new System.Windows.Forms.TextBox();
            this.chkBoxArtist = new System.Windows.Forms.CheckBox();
            this.label2 = new System.Windows.Forms.Label();
            this.txtBoxTitle = new System.Windows.Forms.TextBox();
            this.chkBoxTitle = new System.Windows.Forms.CheckBox();
            this.label1 = new System.Windows.Forms.Label();
            this.tabPgRender = new System.Windows.Forms.TabPage();
            this.btnRemoveRender = new System.Windows.Forms.Button();
            this.listViewRenderers = new System.Windows.Forms.ListView();
            this.colFileFormat = new System.Windows.Forms.ColumnHeader();
            this.colTemplate = new System.Windows.Forms.ColumnHeader();
            this.colFileName = new System.Windows.Forms.ColumnHeader();
            this.colFileFolder = new System.Windows.Forms.ColumnHeader();
            this.colPreserve = new System.Windows.Forms.ColumnHeader();
            this.btnChangeRenderer = new System.Windows.Forms.Button();
            this.btnAddRenderer = new System.Windows.Forms.Button();
            this.tabPgStatus = new System.Windows.Forms.TabPage();
            this.listViewStatus = new System.Windows.Forms.ListView();
            this.colFile = new System.Windows.Forms.ColumnHeader();
            this.colStep = new System.Windows.Forms.ColumnHeader();
            this.colStatus = new System.Windows.Forms.ColumnHeader();
            this.colFileOut = new System.Windows.Forms.ColumnHeader();
            this.chooseFolder = new System.Windows.Forms.FolderBrowserDialog();
            this.openFile = new System.Windows.Forms.OpenFileDialog();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader4 = new System.Windows.Forms.ColumnHeader();
            this.btnRunBatch = new System.Windows.Forms.Button();
            this.saveFile = new System.Windows.Forms.SaveFileDialog();
            this.statusBarMain = new System.Windows.Forms.StatusBar();
            this.openBatchJob = new System.Windows.Forms.OpenFileDialog();
            this.toolBar = new System.Windows.Forms.ToolBar();
            this.toolNew = new System.Windows.Forms.ToolBarButton();
            this.toolOpen = new System.Windows.Forms.ToolBarButton();
            this.toolSave = new System.Windows.Forms.ToolBarButton();
            this.toolSaveAs = new System.Windows.Forms.ToolBarButton();
            this.toolSep1 = new System.Windows.Forms.ToolBarButton();
            this.toolHelp = new System.Windows.Forms.ToolBarButton();
            this.toolAbout = new System.Windows.Forms.ToolBarButton();
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.helpProvider = new System.Windows.Forms.HelpProvider();
            this.btnCancelJob = new System.Windows.Forms.Button();
            this.progressBarStatus = new System.Windows.Forms.ProgressBar();
            this.lblStatus = new System.Windows.Forms.Label();
            this.lblTotal = new System.Windows.Forms.Label();
            this.btnClose = new System.Windows.Forms.Button();
            this.tabMain.SuspendLayout();
            this.tabPgFiles.SuspendLayout();
            this.tabPgProcess.SuspendLayout();
            this.tabPgMetadata.SuspendLayout();
            this.tabPgRender.SuspendLayout();
            this.tabPgStatus.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabMain
            // 
            resources.ApplyResources(this.tabMain, "tabMain");
            this.tabMain.Controls.Add(this.tabPgFiles);
            this.tabMain.Controls.Add(this.tabPgProcess);
            this.tabMain.Controls.Add(this.tabPgMetadata);
            this.tabMain.Controls.Add(this.tabPgRender);
            this.tabMain.Controls.Add(this.tabPgStatus);
            this.tabMain.HotTrack = true;
            this.tabMain.Name = "tabMain";
            this.tabMain.SelectedIndex = 0;
            this.helpProvider.SetShowHelp(this.tabMain, ((bool)(resources.GetObject("tabMain.ShowHelp"))));
            // 
            // tabPgFiles
            // 
            this.tabPgFiles.Controls.Add(this.btnAddFolder);
            this.tabPgFiles.Controls.Add(this.btnFileAdd);
            this.tabPgFiles.Controls.Add(this.btnRemove);
            this.tabPgFiles.Controls.Add(this.listViewFiles);
            resources.ApplyResources(this.tabPgFiles, "tabPgFiles");
            this.tabPgFiles.Name = "tabPgFiles";
            this.helpProvider.SetShowHelp(this.tabPgFiles, ((bool)(resources.GetObject("tabPgFiles.ShowHelp"))));
            // 
            // btnAddFolder
            // 
            resources.ApplyResources(this.btnAddFolder, "btnAddFolder");
            this.btnAddFolder.Name = "btnAddFolder";
            this.helpProvider.SetShowHelp(this.btnAddFolder, ((bool)(resources.GetObject("btnAddFolder.ShowHelp"))));
            this.btnAddFolder.Click += new System.EventHandler(this.btnAddFolder_Click);
            // 
            // btnFileAdd
            // 
            resources.ApplyResources(this.btnFileAdd, "btnFileAdd");
            this.btnFileAdd.Name = "btnFileAdd";
            this.helpProvider.SetShowHelp(this.btnFileAdd, ((bool)(resources.GetObject("btnFileAdd.ShowHelp"))));
            this.btnFileAdd.Click += new System.EventHandler(this.btnFileAdd_Click);
            // 
            // btnRemove
            // 
            resources.ApplyResources(this.btnRemove, "btnRemove");
            this.btnRemove.Name = "btnRemove";
            this.helpProvider.SetShowHelp(this.btnRemove, ((bool)(resources.GetObject("btnRemove.ShowHelp"))));
            this.btnRemove.Click += new System.EventHandler(this.btnRemove_Click);
            // 
            // listViewFiles
            // 
            resources.ApplyResources(this.listViewFiles, "listViewFiles");
            this.listViewFiles.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.headFile,
            this.headFolder,
            this.headSize,
            this.headModifyDate});
            this.listViewFiles.FullRowSelect = true;
            this.listViewFiles.HideSelection = false;
            this.listViewFiles.LabelEdit = true;
            this.listViewFiles.Name = "listViewFiles";
            this.helpProvider.SetShowHelp(this.listViewFiles, ((bool)(resources.GetObject("listViewFiles.ShowHelp"))));
            this.listViewFiles.UseCompatibleStateImageBehavior = false;
            this.listViewFiles.View = System.Windows.Forms.View.Details;
            this.listViewFiles.AfterLabelEdit += new System.Windows.Forms.LabelEditEventHandler(this.listViewFiles_AfterLabelEdit);
            this.listViewFiles.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.listViewFiles_ColumnClick);
            this.listViewFiles.KeyDown += new System.Windows.Forms.KeyEventHandler(this.listViewFiles_KeyDown);
            // 
            // headFile
            // 
            resources.ApplyResources(this.headFile, "headFile");
            // 
            // headFolder
            // 
            resources.ApplyResources(this.headFolder, "headFolder");
            // 
            // headSize
            // 
            resources.ApplyResources(this.headSize, "headSize");
            // 
            // headModifyDate
            // 
            resources.ApplyResources(this.headModifyDate, "headModifyDate");
            // 
            // tabPgProcess
            // 
            this.tabPgProcess.Controls.Add(this.lblEffect);
            this.tabPgProcess.Controls.Add(this.btnRemoveEffect);
            this.tabPgProcess.Controls.Add(this.btnMoveDown);
            this.tabPgProcess.Controls.Add(this.btnMoveUp);
            this.tabPgProcess.Controls.Add(this.btnChangePreset);
            this.tabPgProcess.Controls.Add(this.listViewEffects);
            this.tabPgProcess.Controls.Add(this.btnAddEffect);
            this.tabPgProcess.Controls.Add(this.comboBoxEffects);
            resources.ApplyResources(this.tabPgProcess, "tabPgProcess");
            this.tabPgProcess.Name = "tabPgProcess";
            this.helpProvider.SetShowHelp(this.tabPgProcess, ((bool)(resources.GetObject("tabPgProcess.ShowHelp"))));
            // 
            // lblEffect
            // 
            resources.ApplyResources(this.lblEffect, "lblEffect");
            this.lblEffect.Name = "lblEffect";
            this.helpProvider.SetShowHelp(this.lblEffect, ((bool)(resources.GetObject("lblEffect.ShowHelp"))));
            // 
            // btnRemoveEffect
            // 
            resources.ApplyResources(this.btnRemoveEffect, "btnRemoveEffect");
            this.btnRemoveEffect.Name = "btnRemoveEffect";
            this.helpProvider.SetShowHelp(this.btnRemoveEffect, ((bool)(resources.GetObject("btnRemoveEffect.ShowHelp"))));
            this.btnRemoveEffect.Click += new System.EventHandler(this.btnRemoveEffect_Click);
            // 
            // btnMoveDown
            // 
            resources.ApplyResources(this.btnMoveDown, "btnMoveDown");
            this.btnMoveDown.Name = "btnMoveDown";
            this.helpProvider.SetShowHelp(this.btnMoveDown, ((bool)(resources.GetObject("btnMoveDown.ShowHelp"))));
            this.btnMoveDown.Click += new System.EventHandler(this.btnMoveDown_Click);
            // 
            // btnMoveUp
            // 
            resources.ApplyResources(this.btnMoveUp, "btnMoveUp");
            this.btnMoveUp.Name = "btnMoveUp";
            this.helpProvider.SetShowHelp(this.btnMoveUp, ((bool)(resources.GetObject("btnMoveUp.ShowHelp"))));
            this.btnMoveUp.Click += new System.EventHandler(this.btnMoveUp_Click);
            // 
            // btnChangePreset
            // 
            resources.ApplyResources(this.btnChangePreset, "btnChangePreset");
            this.btnChangePreset.Name = "btnChangePreset";
            this.helpProvider.SetShowHelp(this.btnChangePreset, ((bool)(resources.GetObject("btnChangePreset.ShowHelp"))));
            this.btnChangePreset.Click += new System.EventHandler(this.btnChangePreset_Click);
            // 
            // listViewEffects
            // 
            resources.ApplyResources(this.listViewEffects, "listViewEffects");
            this.listViewEffects.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colOrdinal,
            this.columnHeader5,
            this.columnHeader6});
            this.listViewEffects.FullRowSelect = true;
            this.listViewEffects.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.listViewEffects.HideSelection = false;
            this.listViewEffects.MultiSelect = false;
            this.listViewEffects.Name = "listViewEffects";
            this.helpProvider.SetShowHelp(this.listViewEffects, ((bool)(resources.GetObject("listViewEffects.ShowHelp"))));
            this.listViewEffects.UseCompatibleStateImageBehavior = false;
            this.listViewEffects.View = System.Windows.Forms.View.Details;
            // 
            // colOrdinal
            // 
            resources.ApplyResources(this.colOrdinal, "colOrdinal");
            // 
            // columnHeader5
            // 
            resources.ApplyResources(this.columnHeader5, "columnHeader5");
            // 
            // columnHeader6
            // 
            resources.ApplyResources(this.columnHeader6, "columnHeader6");
            // 
            // btnAddEffect
            // 
            resources.ApplyResources(this.btnAddEffect, "btnAddEffect");
            this.btnAddEffect.Name = "btnAddEffect";
            this.helpProvider.SetShowHelp(this.btnAddEffect, ((bool)(resources.GetObject("btnAddEffect.ShowHelp"))));
            this.btnAddEffect.Click += new System.EventHandler(this.btnAddEffect_Click);
            // 
            // comboBoxEffects
            // 
            this.comboBoxEffects.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.comboBoxEffects, "comboBoxEffects");
            this.comboBoxEffects.Name = "comboBoxEffects";
            this.helpProvider.SetShowHelp(this.comboBoxEffects, ((bool)(resources.GetObject("comboBoxEffects.ShowHelp"))));
            // 
            // tabPgMetadata
            // 
            resources.ApplyResources(this.tabPgMetadata, "tabPgMetadata");
            this.tabPgMetadata.Controls.Add(this.label18);
            this.tabPgMetadata.Controls.Add(this.txtBoxComments);
            this.tabPgMetadata.Controls.Add(this.chkBoxComments);
            this.tabPgMetadata.Controls.Add(this.label17);
            this.tabPgMetadata.Controls.Add(this.txtBoxWebPage);
            this.tabPgMetadata.Controls.Add(this.chkBoxWebPage);
            this.tabPgMetadata.Controls.Add(this.label16);
            this.tabPgMetadata.Controls.Add(this.txtBoxLocation);
            this.tabPgMetadata.Controls.Add(this.chkBoxLocation);
            this.tabPgMetadata.Controls.Add(this.label15);
            this.tabPgMetadata.Controls.Add(this.label14);
            this.tabPgMetadata.Controls.Add(this.label13);
            this.tabPgMetadata.Controls.Add(this.label12);
            this.tabPgMetadata.Controls.Add(this.label11);
            this.tabPgMetadata.Controls.Add(this.txtBoxKeywords);
            this.tabPgMetadata.Controls.Add(this.chkBoxKeywords);
            this.tabPgMetadata.Controls.Add(this.label6);
            this.tabPgMetadata.Controls.Add(this.txtBoxSubject);
            this.tabPgMetadata.Controls.Add(this.chkBoxSubject);
            this.tabPgMetadata.Controls.Add(this.label7);
            this.tabPgMetadata.Controls.Add(this.txtBoxGenre);
            this.tabPgMetadata.Controls.Add(this.chkBoxGenre);
            this.tabPgMetadata.Controls.Add(this.label8);
            this.tabPgMetadata.Controls.Add(this.txtBoxTrackNo);
            this.tabPgMetadata.Controls.Add(this.chkBoxTrackNo);
            this.tabPgMetadata.Controls.Add(this.label9);
            this.tabPgMetadata.Controls.Add(this.txtBoxCreationDate);
            this.tabPgMetadata.Controls.Add(this.chkBoxCreationDate);
            this.tabPgMetadata.Controls.Add(this.label10);
            this.tabPgMetadata.Controls.Add(this.txtBoxCopyright);
            this.tabPgMetadata.Controls.Add(this.chkBoxCopyright);
            this.tabPgMetadata.Controls.Add(this.label5);
            this.tabPgMetadata.Controls.Add(this.txtBoxAlbum);
            this.tabPgMetadata.Controls.Add(this.chkBoxAlbum);
            this.tabPgMetadata.Controls.Add(this.label4);
            this.tabPgMetadata.Controls.Add(this.txtBoxEngineer);
            this.tabPgMetadata.Controls.Add(this.chkBoxEngineer);
            this.tabPgMetadata.Controls.Add(this.label3);
            this.tabPgMetadata.Controls.Add(this.txtBoxArtist);
            this.tabPgMetadata.Controls.Add(this.chkBoxArtist);
            this.tabPgMetadata.Controls.Add(this.label2);
            this.tabPgMetadata.Controls.Add(this.txtBoxTitle);
            this.tabPgMetadata.Controls.Add(this.chkBoxTitle);
            this.tabPgMetadata.Controls.Add(this.label1);
            this.tabPgMetadata.Name = "tabPgMetadata";
            this.helpProvider.SetShowHelp(this.tabPgMetadata, ((bool)(resources.GetObject("tabPgMetadata.ShowHelp"))));
            // 
            // label18
            // 
            resources.ApplyResources(this.label18, "label18");
            this.label18.Name = "label18";
            this.helpProvider.SetShowHelp(this.label18, ((bool)(resources.GetObject("label18.ShowHelp"))));
            // 
            // txtBoxComments
            // 
            resources.ApplyResources(this.txtBoxComments, "txtBoxComments");
            this.txtBoxComments.Name = "txtBoxComments";
            this.helpProvider.SetShowHelp(this.txtBoxComments, ((bool)(resources.GetObject("txtBoxComments.ShowHelp"))));
            this.txtBoxComments.TextChanged += new System.EventHandler(this.guiMeta_Changed);
            // 
            // chkBoxComments
            // 
            resources.ApplyResources(this.chkBoxComments, "chkBoxComments");
            this.chkBoxComments.Name = "chkBoxComments";
            this.helpProvider.SetShowHelp(this.chkBoxComments, ((bool)(resources.GetObject("chkBoxComments.ShowHelp"))));
            this.chkBoxComments.CheckedChanged += new System.EventHandler(this.guiMeta_Changed);
            // 
            // label17
            // 
            resources.ApplyResources(this.label17, "label17");
            this.label17.Name = "label17";
            this.helpProvider.SetShowHelp(this.label17, ((bool)(resources.GetObject("label17.ShowHelp"))));
            // 
            // txtBoxWebPage
            // 
            resources.ApplyResources(this.txtBoxWebPage, "txtBoxWebPage");
            this.txtBoxWebPage.Name = "txtBoxWebPage";
            this.helpProvider.SetShowHelp(this.txtBoxWebPage, ((bool)(resources.GetObject("txtBoxWebPage.ShowHelp"))));
            this.txtBoxWebPage.TextChanged += new System.EventHandler(this.guiMeta_Changed);
            // 
            // chkBoxWebPage
            // 
            resources.ApplyResources(this.chkBoxWebPage, "chkBoxWebPage");
            this.chkBoxWebPage.Name = "chkBoxWebPage";
            this.helpProvider.SetShowHelp(this.chkBoxWebPage, ((bool)(resources.GetObject("chkBoxWebPage.ShowHelp"))));
            this.chkBoxWebPage.CheckedChanged += new System.EventHandler(this.guiMeta_Changed);
            // 
            // label16
            // 
            resources.ApplyResources(this.label16, "label16");
            this.label16.Name = "label16";
            this.helpProvider.SetShowHelp(this.label16, ((bool)(resources.GetObject("label16.ShowHelp"))));
            // 
            // txtBoxLocation
            // 
            resources.ApplyResources(this.txtBoxLocation, "txtBoxLocation");
            this.txtBoxLocation.Name = "txtBoxLocation";
            this.helpProvider.SetShowHelp(this.txtBoxLocation, ((bool)(resources.GetObject("txtBoxLocation.ShowHelp"))));
            this.txtBoxLocation.TextChanged += new System.EventHandler(this.guiMeta_Changed);
            // 
            // chkBoxLocation
            // 
            resources.ApplyResources(this.chkBoxLocation, "chkBoxLocation");
            this.chkBoxLocation.Name = "chkBoxLocation";
            this.helpProvider.SetShowHelp(this.chkBoxLocation, ((bool)(resources.GetObject("chkBoxLocation.ShowHelp"))));
            this.chkBoxLocation.CheckedChanged += new System.EventHandler(this.guiMeta_Changed);
            // 
            // label15
            // 
            resources.ApplyResources(this.label15, "label15");
            this.label15.Name = "label15";
            this.helpProvider.SetShowHelp(this.label15, ((bool)(resources.GetObject("label15.ShowHelp"))));
            // 
            // label14
            // 
            resources.ApplyResources(this.label14, "label14");
            this.label14.Name = "label14";
            this.helpProvider.SetShowHelp(this.label14, ((bool)(resources.GetObject("label14.ShowHelp"))));
            // 
            // label13
            // 
            resources.ApplyResources(this.label13, "label13");
            this.label13.Name = "label13";
            this.helpProvider.SetShowHelp(this.label13, ((bool)(resources.GetObject("label13.ShowHelp"))));
            // 
            // label12
            // 
            resources.ApplyResources(this.label12, "label12");
            this.label12.Name = "label12";
            this.helpProvider.SetShowHelp(this.label12, ((bool)(resources.GetObject("label12.ShowHelp"))));
            // 
            // label11
            // 
            resources.ApplyResources(this.label11, "label11");
            this.label11.Name = "label11";
            this.helpProvider.SetShowHelp(this.label11, ((bool)(resources.GetObject("label11.ShowHelp"))));
            // 
            // txtBoxKeywords
            // 
            resources.ApplyResources(this.txtBoxKeywords, "txtBoxKeywords");
            this.txtBoxKeywords.Name = "txtBoxKeywords";
            this.helpProvider.SetShowHelp(this.txtBoxKeywords, ((bool)(resources.GetObject("txtBoxKeywords.ShowHelp"))));
            this.txtBoxKeywords.TextChanged += new System.EventHandler(this.guiMeta_Changed);
            // 
            // chkBoxKeywords
            // 
            resources.ApplyResources(this.chkBoxKeywords, "chkBoxKeywords");
            this.chkBoxKeywords.Name = "chkBoxKeywords";
            this.helpProvider.SetShowHelp(this.chkBoxKeywords, ((bool)(resources.GetObject("chkBoxKeywords.ShowHelp"))));
            this.chkBoxKeywords.CheckedChanged += new System.EventHandler(this.guiMeta_Changed);
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            this.helpProvider.SetShowHelp(this.label6, ((bool)(resources.GetObject("label6.ShowHelp"))));
            // 
            // txtBoxSubject
            // 
            resources.ApplyResources(this.txtBoxSubject, "txtBoxSubject");
            this.txtBoxSubject.Name = "txtBoxSubject";
            this.helpProvider.SetShowHelp(this.txtBoxSubject, ((bool)(resources.GetObject("txtBoxSubject.ShowHelp"))));
            this.txtBoxSubject.TextChanged += new System.EventHandler(this.guiMeta_Changed);
            // 
            // chkBoxSubject
            // 
            resources.ApplyResources(this.chkBoxSubject, "chkBoxSubject");
            this.chkBoxSubject.Name = "chkBoxSubject";
            this.helpProvider.SetShowHelp(this.chkBoxSubject, ((bool)(resources.GetObject("chkBoxSubject.ShowHelp"))));
            this.chkBoxSubject.CheckedChanged += new System.EventHandler(this.guiMeta_Changed);
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            this.helpProvider.SetShowHelp(this.label7, ((bool)(resources.GetObject("label7.ShowHelp"))));
            // 
            // txtBoxGenre
            // 
            resources.ApplyResources(this.txtBoxGenre, "txtBoxGenre");
            this.txtBoxGenre.Name = "txtBoxGenre";
            this.helpProvider.SetShowHelp(this.txtBoxGenre, ((bool)(resources.GetObject("txtBoxGenre.ShowHelp"))));
            this.txtBoxGenre.TextChanged += new System.EventHandler(this.guiMeta_Changed);
            // 
            // chkBoxGenre
            // 
            resources.ApplyResources(this.chkBoxGenre, "chkBoxGenre");
            this.chkBoxGenre.Name = "chkBoxGenre";
            this.helpProvider.SetShowHelp(this.chkBoxGenre, ((bool)(resources.GetObject("chkBoxGenre.ShowHelp"))));
            this.chkBoxGenre.CheckedChanged += new System.EventHandler(this.guiMeta_Changed);
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            this.helpProvider.SetShowHelp(this.label8, ((bool)(resources.GetObject("label8.ShowHelp"))));
            // 
            // txtBoxTrackNo
            // 
            resources.ApplyResources(this.txtBoxTrackNo, "txtBoxTrackNo");
            this.txtBoxTrackNo.Name = "txtBoxTrackNo";
            this.helpProvider.SetShowHelp(this.txtBoxTrackNo, ((bool)(resources.GetObject("txtBoxTrackNo.ShowHelp"))));
            this.txtBoxTrackNo.TextChanged += new System.EventHandler(this.guiMeta_Changed);
            // 
            // chkBoxTrackNo
            // 
            resources.ApplyResources(this.chkBoxTrackNo, "chkBoxTrackNo");
            this.chkBoxTrackNo.Name = "chkBoxTrackNo";
            this.helpProvider.SetShowHelp(this.chkBoxTrackNo, ((bool)(resources.GetObject("chkBoxTrackNo.ShowHelp"))));
            this.chkBoxTrackNo.CheckedChanged += new System.EventHandler(this.guiMeta_Changed);
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            this.label9.Name = "label9";
            this.helpProvider.SetShowHelp(this.label9, ((bool)(resources.GetObject("label9.ShowHelp"))));
            // 
            // txtBoxCreationDate
            // 
            resources.ApplyResources(this.txtBoxCreationDate, "txtBoxCreationDate");
            this.txtBoxCreationDate.Name = "txtBoxCreationDate";
            this.helpProvider.SetShowHelp(this.txtBoxCreationDate, ((bool)(resources.GetObject("txtBoxCreationDate.ShowHelp"))));
            this.txtBoxCreationDate.TextChanged += new System.EventHandler(this.guiMeta_Changed);
            // 
            // chkBoxCreationDate
            // 
            resources.ApplyResources(this.chkBoxCreationDate, "chkBoxCreationDate");
            this.chkBoxCreationDate.Name = "chkBoxCreationDate";
            this.helpProvider.SetShowHelp(this.chkBoxCreationDate, ((bool)(resources.GetObject("chkBoxCreationDate.ShowHelp"))));
            this.chkBoxCreationDate.CheckedChanged += new System.EventHandler(this.guiMeta_Changed);
            // 
            // label10
            // 
            resources.ApplyResources(this.label10, "label10");
            this.label10.Name = "label10";
            this.helpProvider.SetShowHelp(this.label10, ((bool)(resources.GetObject("label10.ShowHelp"))));
            // 
            // txtBoxCopyright
            // 
            resources.ApplyResources(this.txtBoxCopyright, "txtBoxCopyright");
            this.txtBoxCopyright.Name = "txtBoxCopyright";
            this.helpProvider.SetShowHelp(this.txtBoxCopyright, ((bool)(resources.GetObject("txtBoxCopyright.ShowHelp"))));
            this.txtBoxCopyright.TextChanged += new System.EventHandler(this.guiMeta_Changed);
            // 
            // chkBoxCopyright
            // 
            resources.ApplyResources(this.chkBoxCopyright, "chkBoxCopyright");
            this.chkBoxCopyright.Name = "chkBoxCopyright";
            this.helpProvider.SetShowHelp(this.chkBoxCopyright, ((bool)(resources.GetObject("chkBoxCopyright.ShowHelp"))));
            this.chkBoxCopyright.CheckedChanged += new System.EventHandler(this.guiMeta_Changed);
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            this.helpProvider.SetShowHelp(this.label5, ((bool)(resources.GetObject("label5.ShowHelp"))));
            // 
            // txtBoxAlbum
            // 
            resources.ApplyResources(this.txtBoxAlbum, "txtBoxAlbum");
            this.txtBoxAlbum.Name = "txtBoxAlbum";
            this.helpProvider.SetShowHelp(this.txtBoxAlbum, ((bool)(resources.GetObject("txtBoxAlbum.ShowHelp"))));
            this.txtBoxAlbum.TextChanged += new System.EventHandler(this.guiMeta_Changed);
            // 
            // chkBoxAlbum
            // 
            resources.ApplyResources(this.chkBoxAlbum, "chkBoxAlbum");
            this.chkBoxAlbum.Name = "chkBoxAlbum";
            this.helpProvider.SetShowHelp(this.chkBoxAlbum, ((bool)(resources.GetObject("chkBoxAlbum.ShowHelp"))));
            this.chkBoxAlbum.CheckedChanged += new System.EventHandler(this.guiMeta_Changed);
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            this.helpProvider.SetShowHelp(this.label4, ((bool)(resources.GetObject("label4.ShowHelp"))));
            // 
            // txtBoxEngineer
            // 
            resources.ApplyResources(this.txtBoxEngineer, "txtBoxEngineer");
            this.txtBoxEngineer.Name = "txtBoxEngineer";
            this.helpProvider.SetShowHelp(this.txtBoxEngineer, ((bool)(resources.GetObject("txtBoxEngineer.ShowHelp"))));
            this.txtBoxEngineer.TextChanged += new System.EventHandler(this.guiMeta_Changed);
            // 
            // chkBoxEngineer
            // 
            resources.ApplyResources(this.chkBoxEngineer, "chkBoxEngineer");
            this.chkBoxEngineer.Name = "chkBoxEngineer";
            this.helpProvider.SetShowHelp(this.chkBoxEngineer, ((bool)(resources.GetObject("chkBoxEngineer.ShowHelp"))));
            this.chkBoxEngineer.CheckedChanged += new System.EventHandler(this.guiMeta_Changed);
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            this.helpProvider.SetShowHelp(this.label3, ((bool)(resources.GetObject("label3.ShowHelp"))));
            // 
            // txtBoxArtist
            // 
            resources.ApplyResources(this.txtBoxArtist, "txtBoxArtist");
            this.txtBoxArtist.Name = "txtBoxArtist";
            this.helpProvider.SetShowHelp(this.txtBoxArtist, ((bool)(resources.GetObject("txtBoxArtist.ShowHelp"))));
            this.txtBoxArtist.Tag = "";
            this.txtBoxArtist.TextChanged += new System.EventHandler(this.guiMeta_Changed);
            // 
            // chkBoxArtist
            // 
            resources.ApplyResources(this.chkBoxArtist, "chkBoxArtist");
            this.chkBoxArtist.Name = "chkBoxArtist";
            this.helpProvider.SetShowHelp(this.chkBoxArtist, ((bool)(resources.GetObject("chkBoxArtist.ShowHelp"))));
            this.chkBoxArtist.Tag = "";
            this.chkBoxArtist.CheckedChanged += new System.EventHandler(this.guiMeta_Changed);
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            this.helpProvider.SetShowHelp(this.label2, ((bool)(resources.GetObject("label2.ShowHelp"))));
            // 
            // txtBoxTitle
            // 
            resources.ApplyResources(this.txtBoxTitle, "txtBoxTitle");
            this.txtBoxTitle.Name = "txtBoxTitle";
            this.helpProvider.SetShowHelp(this.txtBoxTitle, ((bool)(resources.GetObject("txtBoxTitle.ShowHelp"))));
            this.txtBoxTitle.TextChanged += new System.EventHandler(this.guiMeta_Changed);
            // 
            // chkBoxTitle
            // 
            resources.ApplyResources(this.chkBoxTitle, "chkBoxTitle");
            this.chkBoxTitle.Name = "chkBoxTitle";
            this.helpProvider.SetShowHelp(this.chkBoxTitle, ((bool)(resources.GetObject("chkBoxTitle.ShowHelp"))));
            this.chkBoxTitle.CheckedChanged += new System.EventHandler(this.guiMeta_Changed);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            this.helpProvider.SetShowHelp(this.label1, ((bool)(resources.GetObject("label1.ShowHelp"))));
            // 
            // tabPgRender
            // 
            this.tabPgRender.Controls.Add(this.btnRemoveRender);
            this.tabPgRender.Controls.Add(this.listViewRenderers);
            this.tabPgRender.Controls.Add(this.btnChangeRenderer);
            this.tabPgRender.Controls.Add(this.btnAddRenderer);
            resources.ApplyResources(this.tabPgRender, "tabPgRender");
            this.tabPgRender.Name = "tabPgRender";
            this.helpProvider.SetShowHelp(this.tabPgRender, ((bool)(resources.GetObject("tabPgRender.ShowHelp"))));
            // 
            // btnRemoveRender
            // 
            resources.ApplyResources(this.btnRemoveRender, "btnRemoveRender");
            this.btnRemoveRender.Name = "btnRemoveRender";
            this.helpProvider.SetShowHelp(this.btnRemoveRender, ((bool)(resources.GetObject("btnRemoveRender.ShowHelp"))));
            this.btnRemoveRender.Click += new System.EventHandler(this.btnRemoveRender_Click);
            // 
            // listViewRenderers
            // 
            resources.ApplyResources(this.listViewRenderers, "listViewRenderers");
            this.listViewRenderers.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colFileFormat,
            this.colTemplate,
            this.colFileName,
            this.colFileFolder,
            this.colPreserve});
            this.listViewRenderers.FullRowSelect = true;
            this.listViewRenderers.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.listViewRenderers.HideSelection = false;
            this.listViewRenderers.MultiSelect = false;
            this.listViewRenderers.Name = "listViewRenderers";
            this.helpProvider.SetShowHelp(this.listViewRenderers, ((bool)(resources.GetObject("listViewRenderers.ShowHelp"))));
            this.listViewRenderers.UseCompatibleStateImageBehavior = false;
            this.listViewRenderers.View = System.Windows.Forms.View.Details;
            // 
            // colFileFormat
            // 
            resources.ApplyResources(this.colFileFormat, "colFileFormat");
            // 
            // colTemplate
            // 
            resources.ApplyResources(this.colTemplate, "colTemplate");
            // 
            // colFileName
            // 
            resources.ApplyResources(this.colFileName, "colFileName");
            // 
            // colFileFolder
            // 
            resources.ApplyResources(this.colFileFolder, "colFileFolder");
            // 
            // colPreserve
            // 
            resources.ApplyResources(this.colPreserve, "colPreserve");
            // 
            // btnChangeRenderer
            // 
            resources.ApplyResources(this.btnChangeRenderer, "btnChangeRenderer");
            this.btnChangeRenderer.Name = "btnChangeRenderer";
            this.helpProvider.SetShowHelp(this.btnChangeRenderer, ((bool)(resources.GetObject("btnChangeRenderer.ShowHelp"))));
            this.btnChangeRenderer.Click += new System.EventHandler(this.btnChangeRenderer_Click);
            // 
            // btnAddRenderer
            // 
            resources.ApplyResources(this.btnAddRenderer, "btnAddRenderer");
            this.btnAddRenderer.Name = "btnAddRenderer";
            this.helpProvider.SetShowHelp(this.btnAddRenderer, ((bool)(resources.GetObject("btnAddRenderer.ShowHelp"))));
            this.btnAddRenderer.Click += new System.EventHandler(this.btnAddRenderer_Click);
            // 
            // tabPgStatus
            // 
            this.tabPgStatus.Controls.Add(this.listViewStatus);
            resources.ApplyResources(this.tabPgStatus, "tabPgStatus");
            this.tabPgStatus.Name = "tabPgStatus";
            this.helpProvider.SetShowHelp(this.tabPgStatus, ((bool)(resources.GetObject("tabPgStatus.ShowHelp"))));
            // 
            // listViewStatus
            // 
            resources.ApplyResources(this.listViewStatus, "listViewStatus");
            this.listViewStatus.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colFile,
            this.colStep,
            this.colStatus,
            this.colFileOut});
            this.listViewStatus.FullRowSelect = true;
            this.listViewStatus.HideSelection = false;
            this.listViewStatus.Name = "listViewStatus";
            this.helpProvider.SetShowHelp(this.listViewStatus, ((bool)(resources.GetObject("listViewStatus.ShowHelp"))));
            this.listViewStatus.UseCompatibleStateImageBehavior = false;
            this.listViewStatus.View = System.Windows.Forms.View.Details;
            // 
            // colFile
            // 
            resources.ApplyResources(this.colFile, "colFile");
            // 
            // colStep
            // 
            resources.ApplyResources(this.colStep, "colStep");
            // 
            // colStatus
            // 
            resources.ApplyResources(this.colStatus, "colStatus");
            // 
            // colFileOut
            // 
            resources.ApplyResources(this.colFileOut, "colFileOut");
            // 
            // openFile
            // 
            this.openFile.FileOk += new System.ComponentModel.CancelEventHandler(this.openFile_FileOk);
            // 
            // columnHeader1
            // 
            resources.ApplyResources(this.columnHeader1, "columnHeader1");
            // 
            // columnHeader2
            // 
            resources.ApplyResources(this.columnHeader2, "columnHeader2");
            // 
            // columnHeader3
            // 
            resources.ApplyResources(this.columnHeader3, "columnHeader3");
            // 
            // columnHeader4
            // 
            resources.ApplyResources(this.columnHeader4, "columnHeader4");
            // 
            // btnRunBatch
            // 
            resources.ApplyResources(this.btnRunBatch, "btnRunBatch");
            this.btnRunBatch.Name = "btnRunBatch";
            this.helpProvider.SetShowHelp(this.btnRunBatch, ((bool)(resources.GetObject("btnRunBatch.ShowHelp"))));
            this.btnRunBatch.Click += new System.EventHandler(this.btnRunBatch_Click);
            // 
            // saveFile
            // 
            this.saveFile.DefaultExt = "bj";
            // 
            // statusBarMain
            // 
            resources.ApplyResources(this.statusBarMain, "statusBarMain");
            this.statusBarMain.Name = "statusBarMain";
            this.helpProvider.SetShowHelp(this.statusBarMain, ((bool)(resources.GetObject("statusBarMain.ShowHelp"))));
            // 
            // openBatchJob
            // 
            this.openBatchJob.FileOk += new System.ComponentModel.CancelEventHandler(this.openBatchJob_FileOk);
            // 
            // toolBar
            // 
            resources.ApplyResources(this.toolBar, "toolBar");
            this.toolBar.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
            this.toolNew,
            this.toolOpen,
            this.toolSave,
            this.toolSaveAs,
            this.toolSep1,
            this.toolHelp,
            this.toolAbout});
            this.toolBar.Divider = false;
            this.toolBar.ImageList = this.imageList;
            this.toolBar.Name = "toolBar";
            this.helpProvider.SetShowHelp(this.toolBar, ((bool)(resources.GetObject("toolBar.ShowHelp"))));
            this.toolBar.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBar_ButtonClick);
            // 
            // toolNew
            // 
            resources.ApplyResources(this.toolNew, "toolNew");
            this.toolNew.Name = "toolNew";
            // 
            // toolOpen
            // 
            resources.ApplyResources(this.toolOpen, "toolOpen");
            this.toolOpen.Name = "toolOpen";
            // 
            // toolSave
            // 
            resources.ApplyResources(this.toolSave, "toolSave");
            this.toolSave.Name = "toolSave";
            // 
            // toolSaveAs
            // 
            resources.ApplyResources(this.toolSaveAs, "toolSaveAs");
            this.toolSaveAs.Name = "toolSaveAs";
            // 
            // toolSep1
            // 
            this.toolSep1.Name = "toolSep1";
            this.toolSep1.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
            // 
            // toolHelp
            // 
            resources.ApplyResources(this.toolHelp, "toolHelp");
            this.toolHelp.Name = "toolHelp";
            // 
            // toolAbout
            // 
            resources.ApplyResources(this.toolAbout, "toolAbout");
            this.toolAbout.Name = "toolAbout";
            // 
            // imageList
            // 
            this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
            this.imageList.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList.Images.SetKeyName(0, "");
            this.imageList.Images.SetKeyName(1, "");
            this.imageList.Images.SetKeyName(2, "");
            this.imageList.Images.SetKeyName(3, "");
            this.imageList.Images.SetKeyName(4, "");
            this.imageList.Images.SetKeyName(5, "");
            this.imageList.Images.SetKeyName(6, "");
            // 
            // helpProvider
            // 
            resources.ApplyResources(this.helpProvider, "helpProvider");
            // 
            // btnCancelJob
            // 
            resources.ApplyResources(this.btnCancelJob, "btnCancelJob");
            this.btnCancelJob.Name = "btnCancelJob";
            this.helpProvider.SetShowHelp(this.btnCancelJob, ((bool)(resources.GetObject("btnCancelJob.ShowHelp"))));
            this.btnCancelJob.Click += new System.EventHandler(this.btnCancelJob_Click);
            // 
            // progressBarStatus
            // 
            resources.ApplyResources(this.progressBarStatus, "progressBarStatus");
            this.progressBarStatus.Name = "progressBarStatus";
            this.helpProvider.SetShowHelp(this.progressBarStatus, ((bool)(resources.GetObject("progressBarStatus.ShowHelp"))));
            // 
            // lblStatus
            // 
            resources.ApplyResources(this.lblStatus, "lblStatus");
            this.lblStatus.Name = "lblStatus";
            this.helpProvider.SetShowHelp(this.lblStatus, ((bool)(resources.GetObject("lblStatus.ShowHelp"))));
            // 
            // lblTotal
            // 
            resources.ApplyResources(this.lblTotal, "lblTotal");
            this.lblTotal.Name = "lblTotal";
            this.helpProvider.SetShowHelp(this.lblTotal, ((bool)(resources.GetObject("lblTotal.ShowHelp"))));
            // 
            // btnClose
            // 
            resources.ApplyResources(this.btnClose, "btnClose");
            this.btnClose.Name = "btnClose";
            this.helpProvider.SetShowHelp(this.btnClose, ((bool)(resources.GetObject("btnClose.ShowHelp"))));
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // BatchForm
            // 
            this.AllowDrop = true;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.lblStatus);
            this.Controls.Add(this.lblTotal);
            this.Controls.Add(this.progressBarStatus);
            this.Controls.Add(this.btnCancelJob);
            this.Controls.Add(this.toolBar);
            this.Controls.Add(this.statusBarMain);
            this.Controls.Add(this.btnRunBatch);
            this.Controls.Add(this.tabMain);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "BatchForm";
            this.helpProvider.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            this.Load += new System.EventHandler(this.BatchForm_Load);
            this.DragDrop += new System.Windows.Forms.DragEventHandler(this.BatchForm_DragDrop);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.BatchForm_MouseDown);
            this.Closing += new System.ComponentModel.CancelEventHandler(this.BatchForm_Closing);
            this.DragEnter += new System.Windows.Forms.DragEventHandler(this.BatchForm_DragEnter);
            this.tabMain.ResumeLayout(false);
            this.tabPgFiles.ResumeLayout(false);
            this.tabPgProcess.ResumeLayout(false);
            this.tabPgMetadata.ResumeLayout(false);
            this.tabPgMetadata.PerformLayout();
            this.tabPgRender.ResumeLayout(false);
            this.tabPgStatus.ResumeLayout(false);
            this.ResumeLayout(false);

        }
		#endregion

        /// <summary>
        /// True when EditBatchJob has been invoked.
        /// </summary>
        public bool EditBatchOnly {
            // The field is changed only through the setter, which reshapes the form.
            get {
                return m_fEditBatchOnly;
            }
            // Each branch removes a handler before adding the other one. This keeps handlers from
            // stacking and firing twice when the flag is set more than once.
            set {
                // Used only in the false branch, where the default window title and button texts
                // are read back from the form's own resources.
                System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(BatchForm));

                // The flag is stored before the branches run, so the getter already reports the
                // new mode while controls are being changed.
                m_fEditBatchOnly = value;
                if (value) {
                    // In the constructor bj is still a new job with a null Filename, so the title
                    // shows the untitled name until CurrentJob replaces the job and sets the title
                    // again.
                    Text = string.Format(rm.GetString("bc.SaveFile.NameFmt"), rm.GetString("bc.AppTitle"),
                        bj.Filename == "" || bj.Filename == null ? rm.GetString("bc.Run.UntitledFile") : System.IO.Path.GetFileName(bj.Filename));

                    // The dialog mode does not prompt to save on close; the caller decides what to
                    // do with CurrentJob.
                    Closing -= new System.ComponentModel.CancelEventHandler(BatchForm_Closing);
                    // Dialog mode loads no command-line job and no open files from the editor; its
                    // Load handler only centers the window.
                    this.Load -= new System.EventHandler(this.BatchForm_Load);
                    this.Load += new System.EventHandler(this.EditBatchOnly_Load);

                    // Strip out the controls we don't need from the tab control
                    this.tabMain.Controls.Remove(this.tabPgFiles);
                    // The Files and Status tabs are removed in dialog mode, so the dialog edits
                    // only effects, metadata and renderers.
                    this.tabMain.Controls.Remove(this.tabPgStatus);

                    this.btnCancelJob.Visible = false;
                    this.progressBarStatus.Visible = false;

                    // The run button is reused as OK. btnOK_Click copies the metadata boxes into
                    // bj and closes with DialogResult.OK.
                    this.btnRunBatch.Text = rm.GetString("bc.OK");
                    this.btnRunBatch.Click -= new System.EventHandler(this.btnRunBatch_Click);
                    this.btnRunBatch.Click += new System.EventHandler(this.btnOK_Click);

                    // Cancel reads same as Close when in zero state
                    // Don't set cancel result here, in case of direct close (x)
                    this.btnClose.Text = this.btnCancelJob.Text;
                } else {
                    // The full window gets its designer title back.
                    Text = resources.GetString("$this.Text");

                    Closing += new System.ComponentModel.CancelEventHandler(BatchForm_Closing);
                    this.Load -= new System.EventHandler(this.EditBatchOnly_Load);
                    this.Load += new System.EventHandler(this.BatchForm_Load);

                    // Re-enable the various controls we removed initially for the dialog
                    this.tabMain.Controls.Clear();
                    this.tabMain.Controls.Add(this.tabPgFiles);
                    this.tabMain.Controls.Add(this.tabPgProcess);
                    this.tabMain.Controls.Add(this.tabPgMetadata);
                    this.tabMain.Controls.Add(this.tabPgRender);
                    this.tabMain.Controls.Add(this.tabPgStatus);

                    this.btnCancelJob.Visible = true;
                    this.progressBarStatus.Visible = true;

                    // Both button texts come from the designer resources, which undoes the OK and
                    // Cancel texts set in dialog mode.
                    this.btnClose.Text =    resources.GetString("btnClose.Text");
                    this.btnRunBatch.Text = resources.GetString("btnRunBatch.Text");
                    this.btnRunBatch.Click -= new System.EventHandler(this.btnOK_Click);
                    this.btnRunBatch.Click += new System.EventHandler(this.btnRunBatch_Click);
                }
            }
        }

        /// <summary>
        /// Hack force to resize file list window if disk space shrinks on
        /// basic mode of UI. 
        /// </summary>
        private void guiHackResizeFileList()
        {
            // The list's left margin is reused as the right and bottom margin when the button or
            // list is pulled back inside the tab page.
            int space = listViewFiles.Left;
            // For example, with a tab page 400 wide, a list Left of 8 and a button 75 wide, a
            // button that overhangs is moved to X = 400 - 75 - 8 = 317.
            if (btnRemove.Right > this.tabPgFiles.Width)
                btnRemove.Location = new Point(this.tabPgFiles.Width - btnRemove.Width - space, btnRemove.Location.Y);
            // The list keeps its position and is shrunk to the tab width minus two margins, and in
            // height down to one margin above the bottom of the page.
            if (listViewFiles.Right > this.tabPgFiles.Width)
                listViewFiles.Size = new Size(this.tabPgFiles.Width - space*2,  this.tabPgFiles.Height - listViewFiles.Location.Y - space);
        }

        private void btnFileAdd_Click(object sender, System.EventArgs e)
        {
            // The resize runs before the dialog opens, so the list fits the tab page again
            // whenever the user adds files.
            guiHackResizeFileList();

            // Any '|' is stripped from the localized description, because '|' separates the
            // display text from the pattern in a dialog filter. Result: "Description (exts)
            // |exts".
            string strFileTypeList = rm.GetString("bc.KnownMediaFiles").Replace("|", "");
            // The two extension lists are joined with ';', the separator a dialog filter uses
            // between several patterns in one entry.
            string strKnownExts = batchRules.ExtInclude + ";" + batchRules.ExtIncludeInstrument;
            string filter = strFileTypeList + " (" + strKnownExts + ") |" + strKnownExts;
            openFile.Filter = filter;
            openFile.Multiselect = true;
            // The result is not checked. Files are added in openFile_FileOk, which fires only when
            // the user accepts, and the list view is rebuilt either way.
            openFile.ShowDialog();
            guiUpdateFileList();
        }

        private void openFile_FileOk(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (openFile.FileNames.Length > 0) {
                // Each chosen file is added whole, with the full-selection value.
                SfAudioSelection s = SfAudioSelection.All;

                foreach (string strFile in openFile.FileNames) {
                    // Files with extensions the rules do not accept are silently skipped.
                    if (batchRules.IsValidFileExtension(strFile)) {
                        // A file picked twice is added twice; nothing here checks fileList for
                        // duplicates.
                        FileRegion f = new FileRegion(strFile, s);
                        fileList.Add(f);
                    }
                }
            }
        }


        /// <summary>
        /// Rebuilds the renderer view from bj.RenderList and selects presetIn, compared by
        /// reference. When presetIn is null or not found, the first row is selected instead.
        /// </summary>
        private void guiUpdateRenderList(Preset presetIn)
        {
            listViewRenderers.Items.Clear();

            if (bj.RenderList.Count > 0) {
                //
                // Make sure the order is sequential list.
                //
                if (bj.RenderList.Count > 1)
                    bj.RenderList.ReorderRenderers();

                foreach (Preset pr in bj.RenderList) {
                    string strFolder = null;
                    ListViewItem lvi = new ListViewItem();

                    // Tag keeps the Preset, so the change and remove handlers get the object back
                    // from the selected row.
                    lvi.Tag = pr;
                    lvi.Text = pr.GetDisplayText();
                    // The sub-items are added in the column order: format text, preset name, name
                    // suffix, folder or warning, then the localized true/false for preserving
                    // subfolders.
                    lvi.SubItems.Add(pr.PresetName);
                    lvi.SubItems.Add(pr.OutFileAppend);

                    // When the format, folder and name suffix are all "same as source", the folder
                    // column shows an overwrite warning instead of a path.
                    if (pr.PresetName == Rules.SameAsSource && pr.OutFolder == Rules.SameAsSource
                        && pr.OutFileAppend == Rules.SameAsSource)
                        strFolder = rm.GetString("bc.Warn.OverwriteSrcFile");
                    else
                        strFolder = pr.OutFolder;

                    lvi.SubItems.Add(strFolder);

                    if (pr.OutPreserveSubfolders)
                        lvi.SubItems.Add(rm.GetString("bc.true"));
                    else
                        lvi.SubItems.Add(rm.GetString("bc.false"));

                    // The row is added before the selection check, so selecting it below applies
                    // to a row that is already in the list.
                    listViewRenderers.Items.Add(lvi);

                    // Ensure the selected renderer is marked as selected.
                    if (pr == presetIn)
                        lvi.Selected = true;
                }

                //HACK for MFC manual dialog, needed a default selection.
                if (listViewRenderers.SelectedItems.Count == 0)
                    this.listViewRenderers.Items[0].Selected = true;
            }
        }

        /// <summary>
        /// Rebuilds the file view from fileList in its current order, so sorting or adding only
        /// needs a rebuild afterwards. Each row's Tag holds its FileRegion.
        /// </summary>
        private void guiUpdateFileList()
        {
            listViewFiles.Items.Clear();

            if (fileList.Count > 0) {
                foreach (FileRegion fr in fileList) {
                    ListViewItem lvi = new ListViewItem();

                    if (fr.IsFolder == true) {
                        // Folder rows show the folder path in the second column, a "not
                        // applicable" size and the folder's last write time.
                        DirectoryInfo dir = new DirectoryInfo(fr.Filename);

                        // For folders the first column shows the file pattern held in FileExt, not
                        // a name.
                        lvi.Text = fr.FileExt;
                        lvi.Tag = fr;
                        lvi.SubItems.Add(fr.Filename);
                        lvi.SubItems.Add(rm.GetString("bc.FileList.NotApplicable")); // size not applicable for folder
                        lvi.SubItems.Add(dir.LastWriteTime.ToShortDateString() + " " + dir.LastWriteTime.ToShortTimeString());
                        listViewFiles.Items.Add(lvi);
                    } else {
                        // Size and date are read from disk on every rebuild, so they show the
                        // file's state at that moment.
                        FileInfo finfo = new FileInfo(fr.Filename);

                        lvi.Text = finfo.Name;
                        lvi.Tag = fr;
                        lvi.SubItems.Add(finfo.DirectoryName);

                        // Sizes are shown in units of 1000 bytes, rounded down. For example,
                        // 2,500,999 bytes shows as "2,500".
                        long kb = finfo.Length / 1000;

                        // "N0" adds the current culture's group separators and drops decimals.
                        lvi.SubItems.Add(kb.ToString("N0"));
                        lvi.SubItems.Add(finfo.LastWriteTime.ToShortDateString() + " " + finfo.LastWriteTime.ToShortTimeString());
                        listViewFiles.Items.Add(lvi);
                    }
                }
            }
        }

        /// <summary>
        /// Only files with an instrument extension are checked. A file already open in the editor
        /// is asked directly; otherwise its reader properties are read from disk.
        /// </summary>
        private bool IsFileInstrument(string FileName)
        {
		    // Files whose extension is not an instrument extension return false without the host
		    // being asked.
		    bool fIsInstrument = false;
		    if (batchRules.IsValidInstrumentExtension(FileName)) {
			    // open the file as a known type
			    IScriptableApp forge = Script.Application;
                // An open file is asked directly, so its state in the editor counts rather than
                // the copy on disk.
                ISfFileHost fileOpen = forge.FindFile(FileName);
                if (null == fileOpen) {
                    SfReaderProps Reader = forge.GetReaderProps(FileName);
                    // When no reader properties come back, the file is treated as not an
                    // instrument.
                    fIsInstrument = (null != Reader) ? Reader.IsInstrument : false;
                } else {
                    fIsInstrument = fileOpen.IsInstrument;
                }
            }
            return fIsInstrument;
        }


        /// <summary>
        /// Stops at the first instrument found. Folders are scanned one level deep only, not their
        /// subfolders.
        /// </summary>
        private bool areThereAnyInstruments()
        {
            // Lets guiShowRenderOptions tell the render options form whether any source is an
            // instrument. Folders are read from disk on each call.
            bool foundAnInstrument = false;

            foreach(FileRegion region in fileList) {
                if ( false == region.IsFolder) {
                    // Plain assignment is enough because the outer loop breaks as soon as this
                    // becomes true.
                    foundAnInstrument = IsFileInstrument(region.Filename);
                } else {
                    // GetFiles without a pattern lists every file in the folder, ignoring the
                    // folder's FileExt pattern. IsFileInstrument then drops files without an
                    // instrument extension.
                    string [] folderFiles = Directory.GetFiles(region.Filename);
                    foreach (string strFilePath in folderFiles) {
                        if (IsFileInstrument(strFilePath) ) {
                            foundAnInstrument = true;
                            break;
                        }
                    }
                }

                if (foundAnInstrument)
                    break;
            }

            return foundAnInstrument;
        }

        private void guiUpdateStatusList(Engine.StatusEventArgs se)
        {
            // One row is appended for each status event. guiRunBatchJob clears the list when a run
            // starts.
            ListViewItem lvi = new ListViewItem();

            lvi.Text = se.filename;
            lvi.SubItems.Add(se.step);
            lvi.SubItems.Add(se.status);
            lvi.SubItems.Add(se.fileout);

            listViewStatus.Items.Add(lvi);
        }

        private void guiUpdateTotals(Engine.TotalEventArgs se)
        {
            // For example, index 3 of total 10 shows as "3 / 10".
            lblTotal.Text = string.Format(
                                        "{0} / {1}", 
                                        se.index, 
                                        se.total);
        }


        /// <summary>
        /// addPreset true opens the options form on a new renderer; false opens it on the renderer
        /// in the first selected row.
        /// </summary>
        private void guiShowRenderOptions(bool addPreset)
        {
            Preset preset;

            if (addPreset) {
                preset = new Preset();
                // A new renderer starts with "?" as its output folder, for the options form to
                // replace.
                preset.OutFolder = "?";
            } else {
                // Callers in change mode must make sure a renderer row is selected.
                preset = (Preset)listViewRenderers.SelectedItems[0].Tag;
            }

			// The instrument scan runs before the options form is shown and can take time when
			// large folders are in the list.
			RenderForm = new RenderOptionsForm(preset, areThereAnyInstruments());

            // The dialog is centered on the host application's window, not on this form.
            RenderForm.Location = Script.Application.WindowRect.Center(RenderForm.Width, RenderForm.Height);
            Cursor = Cursors.WaitCursor;
            RenderForm.ShowDialog();
            // The default cursor comes back once the modal dialog has closed.
            Cursor = Cursors.Default;

            if (DialogResult.OK == RenderForm.DialogResult) {
                // The options form returns its edited preset in Tag. In change mode it replaces
                // the old entry at the same position.
                Preset r = (Preset)RenderForm.Tag;

                if (addPreset) {
                    bj.RenderList.Add(r);
                    guiUpdateRenderList(r);
                } else {
                    // The old entry is found by IndexOf and replaced at the same index, so the
                    // renderer order is kept.
                    int itm = bj.RenderList.IndexOf(preset);
                    bj.RenderList[itm] = r;
                    guiUpdateRenderList(r);
                }
            }
            // The form is disposed only after its Tag has been read above.
            RenderForm.Dispose();
        }

        private void guiOpenBatchJob()
        {
            // Only the dialog is shown here. Loading happens in openBatchJob_FileOk, which fires
            // when the user accepts a file.
            openBatchJob.Filter = rm.GetString("bc.BatchJob.FileFilter");
            openBatchJob.Multiselect = false;
            openBatchJob.FileName = "*.bj";
            openBatchJob.DefaultExt = "bj";
            openBatchJob.ShowDialog();
        }

        /// <summary>
        /// Returns false only when the user cancels or the save fails; true means the caller may
        /// discard the current job.
        /// </summary>
        private bool guiCheckSaveChanges()
        {
            // Lets New, Open and closing the window go ahead without a prompt when nothing
            // changed.
            if (bj.HasChanged == false) // don't ask if job has not been changed
                return true;

            // The prompt names the job's file, or uses the untitled prompt when no file name
            // exists yet.
            string strMsg = null != bj.Filename && bj.Filename != "" ? 
                                string.Format(rm.GetString("bc.MB.SavePrompt"), bj.Filename) : 
                                string.Format(rm.GetString("bc.MB.SavePromptUntitled"));

            DialogResult ret = MessageBox.Show(strMsg, rm.GetString("bc.AppTitle"), MessageBoxButtons.YesNoCancel);

            if (ret == DialogResult.Cancel) {
                return false;   // cancel user input
            } else if (ret == DialogResult.No) {
                return true;    // job will be deleted
            } else {
                // Yes saves. A cancelled Save As dialog or a failed write returns false, so the
                // caller keeps the job.
                ret = guiSaveBatchJob();
                return (DialogResult.OK == ret);
            }
        }

        /// <summary>
        /// Save the current batchjob to file. If the job doesn't already have a
        /// file name the user will be prompted.
        /// </summary>
        /// <returns>DialogResult.Cancel if the batch job was not saved.</returns>
        private DialogResult guiSaveBatchJob()
        {
            // Copies the metadata controls into the job before it is written, so unsaved edits in
            // the boxes are not lost.
            guiFinalizeMetadata();

            // if this is a new job, prompt the user with the saveas dialog
            if (bj.Filename == "" || bj.Filename == null)
                return guiSaveAsBatchJob();

            // we know the file name, just save it
            if (BatchJobLoader.SaveToFile(bj, bj.Filename))
                return DialogResult.OK;
            // Returning Cancel on a failed save stops guiCheckSaveChanges from discarding the job.
            MessageBox.Show("Cannot save Batch Job.");
            // Cancel here means the job was not written, the same result as dismissing the Save As
            // dialog.
            return DialogResult.Cancel;
        }

        /// <summary>
        /// Prompt the user for a location and name of the file to save the
        /// current batchjob to. The default will be the current file name.
        /// 
        /// If successful, bj.Filename will be set to the new file name.
        /// 
        /// </summary>
        /// <returns>DialogResult.OK if the user saved the current batch job,
        /// otherwise DialogResult.Cancel.
        /// </returns>
        private DialogResult guiSaveAsBatchJob()
        {
            // When guiSaveBatchJob gets here it has already finalized the metadata; running it
            // again writes the same values.
            guiFinalizeMetadata();

            saveFile.Title = rm.GetString("bc.SaveFile.Title");
            string strFileType = rm.GetString("bc.BatchJob.FileFilter");
            saveFile.Filter = strFileType;

            // A job with a file name opens the dialog on that name; a new job gets the localized
            // untitled name.
            if (bj.Filename == "" || bj.Filename == null)
                saveFile.FileName = rm.GetString("bc.BatchJob.UntitleFileExt");
            else
                saveFile.FileName = bj.Filename;

            // The filter comes from resources, and the dialog's default extension "bj" is set in
            // InitializeComponent.
            DialogResult okresp = saveFile.ShowDialog();
            // A dismissed dialog returns its own result. The file name and title change only after
            // a successful write.
            if (okresp != DialogResult.OK)
                return okresp;

            if (BatchJobLoader.SaveToFile(bj, saveFile.FileName)) {
                // The new file name is stored on bj only after a successful write, and the title
                // is rebuilt from it.
                bj.Filename = saveFile.FileName;
                this.Text = string.Format(rm.GetString("bc.SaveFile.NameFmt"), rm.GetString("bc.AppTitle"),
                    System.IO.Path.GetFileName(bj.Filename));
                return DialogResult.OK;
            }
            MessageBox.Show("Cannot save Batch Job.");
            return DialogResult.Cancel;
        }

        /// <summary>
        /// Public and called for each engine progress event. The task text is shown as it arrives.
        /// </summary>
        public void guiUpdateStatus(double dPercentDone, string strTask) {
            lblStatus.Text = strTask;
            // The engine's percentage is truncated to an int. Values outside the bar's
            // Minimum/Maximum make the assignment throw.
            progressBarStatus.Value = (int)dPercentDone;
        }

        private void guiUpdateFromFile(string bjFile)
        {
            // Clears the old job and the status list first. The loaded job then replaces bj
            // entirely.
            guiNewBatchJob();
            // The loaded object replaces bj, so the guiNewBatchJob call above only clears the old
            // job and the status list.
            bj = Engine.LoadJobFromFile(bjFile);

            // The title uses the file name stored in the loaded job, not the bjFile argument.
            Text = string.Format(rm.GetString("bc.SaveFile.NameFmt"), rm.GetString("bc.AppTitle"),
                System.IO.Path.GetFileName(bj.Filename));
            // A null selection makes each list select its first row, if it has any.
            guiUpdateRenderList(null);
            guiUpdateEffectList(null);
            guiUpdateMetadata();
        }

        /// <summary>
        /// If you update the directories of the listview files, you'll need to update
        /// the status bar when you later save.
        /// </summary>
        public BatchJob CurrentJob {
            // The getter returns the live job, so in dialog mode the caller gets the same object
            // the form edited.
            get {
                return bj;
            }
            set {
                if (null == value) {
                    // A null value clears the current job in place; it does not leave bj null.
                    guiNewBatchJob();
                } else {
                    // The reference is stored, not copied. EditBatchJob passes a copy so the
                    // caller's original stays unchanged.
                    bj = value;
                    // A job without a file name gets the plain application title, not the untitled
                    // format used elsewhere.
                    if (null == bj.Filename || "" == bj.Filename)
                        this.Text = rm.GetString("bc.AppTitle");
                    else
                        this.Text = string.Format(rm.GetString("bc.SaveFile.NameFmt"), rm.GetString("bc.AppTitle"),
                            System.IO.Path.GetFileName(bj.Filename));
                    // All three views are rebuilt from the new job; fileList is not part of the
                    // job and stays as it is.
                    guiUpdateRenderList(null);
                    guiUpdateEffectList(null);
                    guiUpdateMetadata();
                }
            }
        }


        private void guiRunBatchJob(bool exitWhenDone)
        {
            // ret stays None when renderers exist, and the run then goes ahead through the count
            // check below.
            DialogResult ret = DialogResult.None;

            // With no renderers the user is asked whether to run anyway. Only Yes continues; No
            // and Cancel both do nothing.
            if (bj.RenderList.Count == 0) {
                // The prompt names the job file, or the untitled name when the job has none.
                string strJobFile = bj.Filename;
                if (strJobFile == "" || null == strJobFile)
                    strJobFile = rm.GetString("bc.Run.UntitledFile");

                string strMsg = string.Format(rm.GetString("bc.Run.MB.NoOptions"), System.IO.Path.GetFileName(strJobFile));
                ret = MessageBox.Show(strMsg, rm.GetString("bc.AppTitle"), MessageBoxButtons.YesNoCancel);
            }

            // For example, with zero renderers and a Yes answer the run goes ahead; with one
            // renderer no prompt is shown at all.
            if (ret == DialogResult.Yes || bj.RenderList.Count > 0) {
                // The metadata boxes are copied into bj before the engine reads it.
                guiFinalizeMetadata();

                lblStatus.Text = rm.GetString("bc.Run.BatchStarted");
                lblTotal.Text = "";
                listViewStatus.Items.Clear();
                // The Status tab is brought forward so the rows added by status events are
                // visible.
                tabMain.SelectedTab = tabPgStatus;

                // The status bar text is saved here and restored after the run.
                string strStatus = statusBarMain.Text;
                statusBarMain.Text = rm.GetString("bc.Run.ProcessBatch");

                // --------------------------------------------
                // tie up GUI, start overall progress event
                // --------------------------------------------

                progressBarStatus.Enabled = true;
                // The bar starts from zero for each run; guiUpdateStatus moves it as progress
                // events arrive.
                progressBarStatus.Value = 0;
                this.btnCancelJob.Enabled = true;

                // enable cancel monitor
                this.engine.Cancel = false;

                // begin the Batch process...
                this.engine.Run(bj, fileList);

                // The status bar text saved before the run is put back.
                statusBarMain.Text = strStatus;

                // re-enable user input
                if (engine.Cancel == true)
                    lblStatus.Text = rm.GetString("bc.Run.BatchCancelled");
                else
                    lblStatus.Text = rm.GetString("bc.Run.BatchComplete");

                // Clear is called only after Cancel has been read for the final label.
                engine.Clear();

                // clean up GUI/progress event stuff
                this.btnCancelJob.Enabled = false;
                // The bar goes back to zero and is disabled, and the cancel button is disabled,
                // until the next run.
                this.progressBarStatus.Value = 0;
                this.progressBarStatus.Enabled = false;
            }
        }

        private void guiNewBatchJob()
        {
            // Clear empties both task lists and the metadata table in place, resets the change
            // flags and sets Filename to "". fileList is not touched.
            bj.Clear();

            Text = rm.GetString("bc.AppTitle");
            listViewStatus.Items.Clear();
            guiUpdateRenderList(null);
            guiUpdateEffectList(null);
            // The boxes are blanked from the now empty table, and MetaChange is cleared
            // afterwards.
            guiUpdateMetadata();
        }

        /// <summary>
        /// A missing table entry shows as an empty, unchecked field. Modified is reset so that
        /// loading does not count as a user edit.
        /// </summary>
        private void guiUpdateMetadataHelper(TextBox tb, CheckBox cb, uint fcc)
        {
            // The table is indexed by the four-character code; the null check below covers a code
            // with no entry.
            Metadata.MetaItem itm = bj.MetadataSet[fcc];

            if (null == itm) {
                tb.Text = "";
                cb.Checked = false;
            } else {
                tb.Text = itm.Text;
                cb.Checked = itm.Force;
            }
            // Only the text box's Modified flag is reset; the check box has no such flag.
            tb.Modified = false;
        }

        /// <summary>
        /// Force an update to the listview for metadata
        /// </summary>
        private void guiUpdateMetadata()
        {
            // The same thirteen box, check box and code pairs appear in guiFinalizeMetadata, so a
            // field added in one place must be added in the other.
            guiUpdateMetadataHelper(txtBoxComments, chkBoxComments, Metadata.fccComments);
            guiUpdateMetadataHelper(txtBoxSubject, chkBoxSubject, Metadata.fccSubject);
            guiUpdateMetadataHelper(txtBoxGenre, chkBoxGenre, Metadata.fccGenre);
            guiUpdateMetadataHelper(txtBoxTrackNo, chkBoxTrackNo, Metadata.fccTrackNo);
            guiUpdateMetadataHelper(txtBoxCreationDate, chkBoxCreationDate, Metadata.fccCreationDate);
            guiUpdateMetadataHelper(txtBoxCopyright, chkBoxCopyright, Metadata.fccCopyright);
            guiUpdateMetadataHelper(txtBoxAlbum, chkBoxAlbum, Metadata.fccAlbum);
            guiUpdateMetadataHelper(txtBoxEngineer, chkBoxEngineer, Metadata.fccEngineer);
            guiUpdateMetadataHelper(txtBoxArtist, chkBoxArtist, Metadata.fccArtist);
            guiUpdateMetadataHelper(txtBoxTitle, chkBoxTitle, Metadata.fccTitle);
            guiUpdateMetadataHelper(txtBoxWebPage, chkBoxWebPage, Metadata.fccWebPage);
            guiUpdateMetadataHelper(txtBoxLocation, chkBoxLocation, Metadata.fccLocation);
            guiUpdateMetadataHelper(txtBoxKeywords, chkBoxKeywords, Metadata.fccKeywords);

            // Filling the boxes fires guiMeta_Changed, so the flag is reset only after all of them
            // are set.
            bj.MetaChange = false;
        }

        /// <summary>
        /// A checkbox didn't change but a textbox did. We need render if the user wants
        /// to set some metadata on all or write empty data to existing metadata fields.
        /// </summary>
        /// <remarks>Love it or loath it, we use four-chars-codes as keys to the
        /// metadata container as a perf measure. This means we can't declare fields
        /// in Batch.cs, e.g. so we can lookup by tag in InitializeComponent.
        /// </remarks>
        private void guiFinalizeMetadataHelper(TextBox tb, CheckBox cb, uint fcc)
        {
            // Examples: no entry, box "Rock" and unchecked adds ("Rock", false); no entry, empty
            // and checked adds ("", true); an entry whose box is cleared and unchecked is removed.
            Metadata.MetaItem itm = bj.MetadataSet[fcc];

            // An entry is stored only if it has text or Force is checked. An existing entry that
            // loses both is removed by assigning null.
            if (null == itm) { // not in table
                if (false == cb.Checked && 0 == tb.Text.Length) {
                    // nop
                } else {
                    // A checked box with empty text still creates an entry, because Force is the
                    // only way an entry can ask for a field to be written blank.
                    bj.MetadataSet[fcc] = new Metadata.MetaItem(tb.Text, cb.Checked);
                }
            } else {
                if (false == cb.Checked && 0 == tb.Text.Length) { // has no purpose (same as !Force && empty), remove it
                    bj.MetadataSet[fcc] = null;
                } else {
                    // An existing entry is changed in place instead of being replaced.
                    itm.Text = tb.Text;
                    itm.Force = cb.Checked;
                }
            }
        }

        /// <summary>
        /// Batch internally counts on forced items being in the table,
        /// so that we can access whether or not a "force is desired" for
        /// a given metatada tag. So we make sure that forced items
        /// are always in the tble, even if they're blank. Likewise if
        /// the user checks "Force" and nothing in the textbox, we have
        /// to put something in the table or the user's request will have
        /// no mechanism to translate into change.
        /// </summary>
        /// <see>guiFinalizeMetadataHelper</see>
        private void guiFinalizeMetadata()
        {
            // This only writes the table; MetaChange stays as the edits left it.
            guiFinalizeMetadataHelper(txtBoxComments, chkBoxComments, Metadata.fccComments);
            guiFinalizeMetadataHelper(txtBoxSubject, chkBoxSubject, Metadata.fccSubject);
            guiFinalizeMetadataHelper(txtBoxGenre, chkBoxGenre, Metadata.fccGenre);
            guiFinalizeMetadataHelper(txtBoxTrackNo, chkBoxTrackNo, Metadata.fccTrackNo);
            guiFinalizeMetadataHelper(txtBoxCreationDate, chkBoxCreationDate, Metadata.fccCreationDate);
            guiFinalizeMetadataHelper(txtBoxCopyright, chkBoxCopyright, Metadata.fccCopyright);
            guiFinalizeMetadataHelper(txtBoxAlbum, chkBoxAlbum, Metadata.fccAlbum);
            guiFinalizeMetadataHelper(txtBoxEngineer, chkBoxEngineer, Metadata.fccEngineer);
            guiFinalizeMetadataHelper(txtBoxArtist, chkBoxArtist, Metadata.fccArtist);
            guiFinalizeMetadataHelper(txtBoxTitle, chkBoxTitle, Metadata.fccTitle);
            guiFinalizeMetadataHelper(txtBoxWebPage, chkBoxWebPage, Metadata.fccWebPage);
            guiFinalizeMetadataHelper(txtBoxLocation, chkBoxLocation, Metadata.fccLocation);
            guiFinalizeMetadataHelper(txtBoxKeywords, chkBoxKeywords, Metadata.fccKeywords);
        }

        /// <summary>
        /// Rebuilds the effect view from bj.ProcessList and selects presetIn by reference, or the
        /// first row when no row matches.
        /// </summary>
        private void guiUpdateEffectList(Preset presetIn)
        {
            listViewEffects.Items.Clear();

            if (bj.ProcessList.Count > 0) {
                foreach (Preset p in bj.ProcessList) {
                    ListViewItem lvi = new ListViewItem();
                    // Ordinal is zero-based; the row label is one-based. For example, Ordinal 0
                    // shows as "1".
                    int nRow = p.Ordinal + 1;

                    lvi.Text = nRow.ToString();
                    lvi.SubItems.Add(p.GetDisplayText());
                    // Tag keeps the Preset for the change, move and remove handlers.
                    lvi.Tag = p;
                    // An empty preset name shows the localized "cannot change" text instead.
                    if (p.PresetName == "") {
                        lvi.SubItems.Add(rm.GetString("bc.Preset.CannotChange"));
                    } else {
                        lvi.SubItems.Add(p.PresetName);
                    }
                    // Selected is set before the row is added; the row keeps the state once it is
                    // in the list.
                    if (p == presetIn)
                        lvi.Selected = true;

                    listViewEffects.Items.Add(lvi);
                }

                //HACK for MFC manual dialog, needed a default selection.
                if (listViewEffects.SelectedItems.Count == 0)
                    this.listViewEffects.Items[0].Selected = true;
            }
        }

        private void btnAddFolder_Click(object sender, System.EventArgs e)
        {
            // The same resize runs as for Add Files.
            guiHackResizeFileList();

            chooseFolder.Description = rm.GetString("bc.chooseFolder.Desc");
            chooseFolder.ShowNewFolderButton = false;
            DialogResult dr = chooseFolder.ShowDialog();
            // An empty path is rejected even when the dialog returns OK.
            if (dr == DialogResult.OK && chooseFolder.SelectedPath != "") {
                // The folder is added whole, with the full-selection value.
                SfAudioSelection s = SfAudioSelection.All;

                FileRegion f = new FileRegion(chooseFolder.SelectedPath, s);
                // Marking it a folder changes how the list shows it, lets F2 edit its pattern and
                // makes the instrument scan read its files.
                f.IsFolder = true;
                // The first column shows this localized pattern, and F2 can edit it.
                f.FileExt = rm.GetString("bc.AllMediaFiles");
                fileList.Add(f);
                guiUpdateFileList();
            }
        }

        private void BatchForm_DragEnter(object sender, System.Windows.Forms.DragEventArgs e)
        {
            // Only file-drop data shows the copy cursor; anything else is refused.
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
                e.Effect = DragDropEffects.Copy;
            else
                e.Effect = DragDropEffects.None;
        }

        private void BatchForm_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
        {
            // Anything that is not an existing file is added as a folder with the "*.*" pattern.
            // Paths that do not exist at all are treated as folders too.
            string[] files = (string[])e.Data.GetData(DataFormats.FileDrop);

            // Each dropped path is handled on its own, and the view is rebuilt once after the
            // loop.
            for (int i = 0; i < files.Length; i++) {
                string file = files[i];
                SfAudioSelection s = SfAudioSelection.All;

                if ( File.Exists(file) ) {
                    // Dropped files with an extension the rules do not accept are skipped without
                    // a message.
                    if (batchRules.IsValidFileExtension(file)) {
                        FileRegion f = new FileRegion(file, s);
                        fileList.Add(f);
                    }
                } else {
                    FileRegion f = new FileRegion(file, s);
                    f.IsFolder = true;
                    // Dropped folders get the literal "*.*" pattern, while Add Folder uses the
                    // localized pattern.
                    f.FileExt = "*.*";
                    fileList.Add(f);
                }
            }

            guiUpdateFileList();
        }

        private void BatchForm_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // Pressing the mouse on the form itself starts a drag carrying only the format name
            // string, not file paths.
            this.DoDragDrop(DataFormats.FileDrop, DragDropEffects.Copy);
        }

        private void BatchForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // This handler is wired only in full mode, so only the full window prompts to save on
            // close.
            if (!guiCheckSaveChanges())
                e.Cancel = true;
        }

        private void listViewFiles_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            // F2 starts a label edit only on folder rows; file rows ignore it.
            if (e.KeyCode == Keys.F2) {
                if (listViewFiles.SelectedItems.Count > 0) {
                    FileRegion fr = (FileRegion)listViewFiles.SelectedItems[0].Tag;

                    if (fr.IsFolder)
                        listViewFiles.SelectedItems[0].BeginEdit();
                }
            } else if (e.KeyCode == Keys.Delete) {
                // Delete goes through the Remove button, so keyboard and button removal share one
                // path.
                btnRemove.PerformClick();
            }
        }

        private void btnRemove_Click(object sender, System.EventArgs e)
        {
            if (listViewFiles.SelectedItems.Count > 0) {
                // Each selected row is handled in turn: its FileRegion leaves fileList, a
                // neighbouring row is selected, and the row leaves the view.
                foreach (ListViewItem item in listViewFiles.SelectedItems) {
                    FileRegion f = (FileRegion)item.Tag;
                    // Removal matches the region stored in the row's Tag, so the list and the view
                    // stay in step without a full rebuild.
                    fileList.Remove(f);

                    // safe mechanism to move user to first item in list in case
                    // they have a long list and kept pressing Remove button.
                    if (listViewFiles.Items.Count > 1) {
                        // For example, removing row 2 selects row 1; removing row 0 of three
                        // selects row 1, which becomes the first row once row 0 is gone.
                        if (0 != item.Index) {
                            listViewFiles.Items[item.Index - 1].Selected = true;
                            listViewFiles.Items[item.Index - 1].Focused = true;
                        } else {
                            listViewFiles.Items[1].Selected = true;
                            listViewFiles.Items[1].Focused = true;
                        }
                        listViewFiles.Focus();
                    }
                    // The row is removed only after the new selection is set, while item.Index
                    // still points at its old position.
                    listViewFiles.Items.Remove(item);
                }
            } else {
                // With nothing selected, the user is asked to select rows instead.
                MessageBox.Show(rm.GetString("bc.Remove.MB.SelectItems"));
            }
        }

        private void listViewFiles_AfterLabelEdit(object sender, System.Windows.Forms.LabelEditEventArgs e)
        {
            // e.Item is the index of the edited row, and its Tag gives the FileRegion to change.
            FileRegion item = (FileRegion)listViewFiles.Items[e.Item].Tag;
            // A folder's label edit changes its file pattern (FileExt), not its path. e.Label is
            // null when the edit is cancelled or left unchanged, and the pattern stays.
            if (e.Label != null)
                item.FileExt = e.Label;
        }

        private void btnAddEffect_Click(object sender, System.EventArgs e)
        {
            // Throws if no effect is selected. The constructor selects index 0, so one is always
            // selected after it succeeds.
            string strOwnerName = comboBoxEffects.SelectedItem.ToString();
            // null means the user cancelled or the chooser failed, and nothing is added.
            ISfGenericPreset gpreset = guiChoosePreset(strOwnerName, null);
            if (null != gpreset) {
                Preset item = new Preset();
                // The effect name is stored with the preset, so btnChangePreset can reopen the
                // same effect's chooser later.
                item.OwnerNameText = strOwnerName;
                item.PresetBlob = gpreset;
                bj.ProcessList.Add(item);
                // The new preset is selected in the rebuilt list.
                guiUpdateEffectList(item);
            }
        }

        private void btnChangeRenderer_Click(object sender, System.EventArgs e)
        {
            // A selected row is required, because change mode reads the preset from
            // SelectedItems[0].
            if (listViewRenderers.SelectedItems.Count > 0) {
                guiShowRenderOptions(false /* change */);
            } else {
                MessageBox.Show(rm.GetString("bc.Renderer.MB.SelectRow"));
            }
        }

        private void btnChangePreset_Click(object sender, System.EventArgs e)
        {
            if (listViewEffects.SelectedItems.Count > 0) {
                Preset preset = (Preset)listViewEffects.SelectedItems[0].Tag;
                // The preset's position is found so the owner name, the current preset data and
                // the replacement all use the same entry.
                int itm = bj.ProcessList.IndexOf(preset);
                string strOwnerName = bj.ProcessList[itm].OwnerNameText;
                ISfGenericPreset in_preset = bj.ProcessList[itm].PresetBlob;

                // Presets that failed to load cannot be edited; clicking Change then does nothing.
                if (!preset.LoadFailure) {
                    // The current preset is passed in so the chooser opens on its settings.
                    ISfGenericPreset out_preset = guiChoosePreset(strOwnerName, in_preset);

                    if (null != out_preset /* user didn't cancel */) {
                        // Comparison is by reference. If the chooser returns the same object,
                        // nothing is marked as changed.
                        if (in_preset != out_preset) { // preset changed
                            bj.ProcessList[itm].PresetBlob = out_preset;
                            bj.ProcessList.HasChanged = true;   // bj always serializes it's preset collections
                                                                // atomically, so the collections must track their
                                                                // own sate
                            guiUpdateEffectList(preset);        // list is rebuilt, so re-select the changed node
                        }
                    }
                }
            } else {
                MessageBox.Show(rm.GetString("bc.Preset.MB.SelectNewRow"));
            }
        }

        private void btnMoveUp_Click(object sender, System.EventArgs e)
        {
            // No selection means no move.
            if (listViewEffects.SelectedItems.Count == 0)
                return;

            Preset preset = (Preset)listViewEffects.SelectedItems[0].Tag;
            // MoveUp reorders the process list; the rebuild then selects the moved preset at its
            // new position.
            bj.ProcessList.MoveUp(preset);
            guiUpdateEffectList(preset);
        }

        private void btnMoveDown_Click(object sender, System.EventArgs e)
        {
            if (listViewEffects.SelectedItems.Count == 0)
                return;

            Preset preset = (Preset)listViewEffects.SelectedItems[0].Tag;
            // Same as MoveUp, in the other direction.
            bj.ProcessList.MoveDown(preset);
            guiUpdateEffectList(preset);
        }

        private void btnRemoveEffect_Click(object sender, System.EventArgs e)
        {
            if (listViewEffects.SelectedItems.Count == 0)
                return;

            Preset preset = (Preset)listViewEffects.SelectedItems[0].Tag;
            // RemoveAt returns the preset to select next. If that is null, the rebuild selects the
            // first remaining row.
            Preset preset_next = bj.ProcessList.RemoveAt(preset);
            guiUpdateEffectList(preset_next);
        }

        private void btnAddRenderer_Click(object sender, System.EventArgs e)
        {
            // Opens the render options form on a new renderer whose folder is "?".
            guiShowRenderOptions(true /* new */);
        }

        private ISfGenericPreset guiChoosePreset(string effect, object gPresetIn)
        {
            IScriptableApp forge = Script.Application;
            ISfGenericEffect eff = forge.FindEffect(effect);    // will throw if effect is not registered

            ISfGenericPreset presetOut = null;
            // Effects without settings cannot show a chooser. They get an empty-named preset, or
            // they keep the one passed in.
            if (eff.HasSettings) {
                try {
                    // The form's window handle is passed in as the owner of the effect's chooser.
                    presetOut = eff.ChoosePreset(this.Handle, gPresetIn);    // returns SfGenericPreset, which implements ISfGenericPreset
                } catch {   // defensive
                    // Any exception from the chooser gives null, which callers treat the same as a
                    // cancel.
                    presetOut = null;
                }

            } else {
                if (null == gPresetIn)  // has no UI, thus no in price,
                    presetOut = new SfGenericPreset("", eff);
                else
                    presetOut = (ISfGenericPreset)gPresetIn;   // we must cast because the in preset could be SfGenericPreset
            }

            // The result is null after a cancel or a failure, and a preset otherwise.
            return presetOut;
        }


/// <summary>
/// Load handler used in dialog mode only, in place of BatchForm_Load.
/// </summary>
private void EditBatchOnly_Load(object sender, System.EventArgs e)
{
    // Centers the dialog on its owner.
    CenterToParent();
}


private void BatchForm_Load(object sender, System.EventArgs e)
{
    // Load handler used in full mode. It loads a job named on the command line, then adds every
    // open file, or its regions or marker blocks, to fileList.
    IScriptableApp Forge = Script.Application;

    // Load command line specified batch job
    string p = Script.Args.ValueOf("Job");
    if (null != p) {
        // A name without an extension gets ".bj". A relative path that is not found is tried under
        // the script folder, then under its "Script Menu" subfolder.
        if (!Path.HasExtension(p))
            p = Path.ChangeExtension(p, ".bj");
        // A rooted path, or a relative path found from the current directory, is used as it is.
        if (!Path.IsPathRooted(p) && !File.Exists(p)) {
            string p2 = Path.Combine(Script.Directory, p);
            if (File.Exists(p2)) {
                p = p2;
            } else {
                // For example, "Convert.bj" is tried next as "<script folder>\Script
                // Menu\Convert.bj".
                string d = Path.Combine(Script.Directory, "Script Menu\\");
                p2 = Path.Combine(d, p);
                if (File.Exists(p2))
                    p = p2;
            }
        }
        // The resolved path is loaded even if none of the tries above found a file.
        guiUpdateFromFile(p);
    }

    // Post-load supplemental file args
    bool args_CurrentFileOnly = Script.Args.AsBool("CurrentFile");
    bool args_Regions = Script.Args.AsBool("Regions");
    bool args_Markers = Script.Args.AsBool("Markers");

    // Create file regions for all open files.
    foreach (ISfFileHost file in Forge.Files) {
        // With CurrentFile set, only the file active in the editor is added.
        if (args_CurrentFileOnly && file != Forge.CurrentFile)
            continue;
        // Files marked IsZombie and files with no audio (length 0 or less) are skipped.
        if (file.IsZombie || file.Length <= 0)
            continue;
        // With Markers or Regions set, a file becomes several pieces; otherwise it is added whole.
        if (args_Markers || args_Regions) {
            // Start of the next marker block. Blocks are cut in the order markers are listed, so
            // markers and regions are expected in ascending position.
            long nextOffsetHint = 0;
            foreach (SfAudioMarker m in file.Markers) {
                if (!m.IsRegion) {
                    // A plain marker is ignored when only Regions was asked for.
                    if (!args_Markers)
                        continue;
                    // Each plain marker closes the block that runs from the previous boundary up
                    // to it. For example, markers at 100 and 300 in a file of length 500 give the
                    // blocks [0,100), [100,300) and [300,500).
                    if (nextOffsetHint < m.Start) {
                        // If a marker lies at or before the current hint, for example at 200
                        // inside a region ending at 250, no block is cut for it.
                        SfAudioSelection r = new SfAudioSelection(nextOffsetHint,
                            m.Start - nextOffsetHint); 
                        FileRegion _region = new FileRegion(file.Filename, r, true);
                        fileList.Add(_region);
                        nextOffsetHint = m.Start;
                    }
                } else {
                    // Regions of zero length are skipped, and so are all regions when only Markers
                    // was asked for.
                    if (args_Regions && m.Length > 0) {
                        SfAudioSelection r = new SfAudioSelection(m);
                        FileRegion _region = new FileRegion(file.Filename, r, true);
                        fileList.Add(_region);
                        // A region moves the next marker block's start to the region's end, so
                        // that block does not overlap the region.
                        nextOffsetHint = m.Start + m.Length;
                    }
                }
            }

            // if markers, always add a final/trailing audio block
            if (args_Markers && (nextOffsetHint < file.Length)) {
                // For example, after a region covering 200 to 350 in a file of length 500, the
                // trailing block is 350 to 500.
                SfAudioSelection r = new SfAudioSelection(nextOffsetHint, file.Length - nextOffsetHint); 
                FileRegion _region = new FileRegion(file.Filename, r, true);
                fileList.Add(_region);
            }
        } else {
            // Full file
            FileRegion _region = new FileRegion(file.Filename, SfAudioSelection.All, true);
            fileList.Add(_region);
        }
    }
    // The view is rebuilt once, after all open files have been added.
    guiUpdateFileList();
}


private void guiMeta_Changed(object sender, System.EventArgs e)
{
    // Every keystroke or check change in a metadata field marks the job changed. guiUpdateMetadata
    // clears the flag again after filling the boxes from code.
    bj.MetaChange = true;
}


private void btnRemoveRender_Click(object sender, System.EventArgs e)
{
    if (listViewRenderers.SelectedItems.Count == 0)
        return;

    Preset preset = (Preset)listViewRenderers.SelectedItems[0].Tag;
    // RemoveAt returns the renderer to select next. If that is null, the rebuild selects the first
    // row, if any.
    Preset next_preset = bj.RenderList.RemoveAt(preset);
    guiUpdateRenderList(next_preset);
}


private void btnRunBatch_Click(object sender, System.EventArgs e)
{
    // In dialog mode this handler is swapped for btnOK_Click, so it runs only in the full window.
    guiRunBatchJob(false);
}


private void bjStatus_StatusEvent(object sender, SoundForge.BatchConverter.Engine.StatusEventArgs se)
{
    // Appends one row to the Status tab for each status event from the engine.
    guiUpdateStatusList(se);
}

private void bjStatus_TotalEvent(object sender, SoundForge.BatchConverter.Engine.TotalEventArgs se)
{
    // Shows the engine's running count in the totals label.
    guiUpdateTotals(se);
}

private void bjStatus_ProgressEvent(object sender, SoundForge.BatchConverter.Engine.ProgressEventArgs se)
{
    // Sends the engine's percentage and task text to the status label and the progress bar.
    guiUpdateStatus(se.dPercentDone, se.strTask);
}


private void openBatchJob_FileOk(object sender, System.ComponentModel.CancelEventArgs e)
{
    string f = openBatchJob.FileName;
    // Builds ".bj" from the dialog's default extension for the comparison below.
    string defaultExt = "." + openBatchJob.DefaultExt;
    FileInfo finfo = new FileInfo(f);

    // Only non-empty files with exactly the ".bj" extension are loaded; the comparison is
    // case-sensitive.
    if (Path.GetExtension(f) == defaultExt && finfo.Length > 0) {
        guiUpdateFromFile(f);
    } else {
        // e.Cancel is not set, so the dialog still closes after this message and the current job
        // stays loaded.
        MessageBox.Show(rm.GetString("bc.OpenJob.MB.UnableToOpen"));
    }
}


/// <summary>
/// Launch Batch's context sensitive help.
/// </summary>
/// <remarks>Pulls appropriate value from registry.</remarks>
private void guiLaunchHelp()
{
    string helpFile = null;
    string helpFolder = null;

    // The key is opened read-only under the local machine hive; OpenSubKey returns null when it
    // does not exist.
    using (Microsoft.Win32.RegistryKey sfInfo = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(
        "SOFTWARE\\BELRINOR\\Shared Information")) {
        // HelpFolder is joined to the file name without a separator, so its value must end with
        // a backslash. A missing key or value leaves the bare file name.
        if (sfInfo != null)
            helpFolder = Convert.ToString(sfInfo.GetValue("HelpFolder"));
    }
    // Tests the primary language ID (the low 8 bits of the LCID). Japanese, 0x11, gets the
    // Japanese help file.
    if (0x11 /* Japan */ == (System.Globalization.CultureInfo.CurrentCulture.LCID & 0xff)) {    // primary language
        // helpFolder is null when the key is missing, and concatenation then gives just the file
        // name.
        helpFile = helpFolder + "BatchEngine_jpn.chm";
    } else {
        helpFile = helpFolder + "BatchEngine.chm";
    }
    // Default to the global tab on this dialog...
    Help.ShowHelp(this, helpFile, HelpNavigator.TableOfContents);
}

private void toolBar_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
{
    // New and Open go ahead only when the save check allows the current job to be discarded.
    if (e.Button == toolNew) {
        if(guiCheckSaveChanges() ) {
            guiNewBatchJob();
        }
    } else if (e.Button == toolOpen) {
        if(guiCheckSaveChanges() ) {
            // Only the open dialog is shown here; the job is replaced in openBatchJob_FileOk.
            guiOpenBatchJob();
        }
    } else if (e.Button == toolSave) {
        // The result is ignored; a failed save has already shown its own message.
        guiSaveBatchJob();
    } else if (e.Button == toolSaveAs) {
        // The result is ignored here as well; the title changes only when the save succeeds.
        guiSaveAsBatchJob();

    } else if (e.Button == toolAbout) {
        // The version comes from the running assembly's version number, which fills the four
        // fields of the localized format.
        System.Reflection.Assembly a = System.Reflection.Assembly.GetExecutingAssembly();
        Version v = a.GetName().Version;
        string strVer = string.Format(rm.GetString("bc.VersionFmt"), 
                            v.Major.ToString(),
                            v.Minor.ToString(),
                            v.Build.ToString(),
                            v.Revision.ToString());
        string strCpr = rm.GetString("bc.Copyright");
        string strCl = rm.GetString("bc.CopyrightNotice");
        string strMsg = string.Format(rm.GetString("bc.CopyrightFormat"), 
                            strVer,
                            strCpr,
                            strCl);
        
        MessageBox.Show(strMsg, rm.GetString("bc.About"));

    } else if (e.Button == toolHelp) {
        guiLaunchHelp();
    }
}


private void btnCancelJob_Click(object sender, System.EventArgs e)
{
    // Only sets the flag. The engine must check it for the run to stop.
    engine.Cancel = true;
    lblStatus.Text = rm.GetString("bc.Cancelling");
    // The bar is reset at once, while the run itself stops only when the engine sees the flag.
    progressBarStatus.Value = 0;
}

private void btnClose_Click(object sender, System.EventArgs e)
{
    // Cancel makes EditBatchJob return null. In full mode the Closing handler can still prompt to
    // save and stop the close.
    DialogResult = DialogResult.Cancel;
    Close();
}

private void btnOK_Click(object sender, System.EventArgs e)
{
    // The metadata boxes are copied into bj before closing, so the job returned through CurrentJob
    // has them.
    guiFinalizeMetadata();
    DialogResult = DialogResult.OK;
    Close();
}

private void btnSave_Click(object sender, System.EventArgs e)
{
    // Saves the job, or shows Save As for a new one, and then closes the form.
    guiSaveBatchJob();
    // Returns OK even if the save failed or was cancelled.
    DialogResult = DialogResult.OK;
    Close();
}


/// <summary>
/// Either create a new batch job or launch the modal Batch via edit.
/// </summary>
/// <remarks>Does result in an asymmetric size of controls, e.g. 
/// processed window does wider than "New". In the future we should
/// experiment with manual/hand sizing of the dialog and its children
/// control's Properties.
/// <para>
/// Windows seem to take on the physical dimensions of their previous
/// size, e.g. larger for process Batch than create a New one.
/// </para></remarks> 
public static BatchJob EditBatchJob(IWin32Window owner, BatchJob job)
{
    // The edited job is a copy, so the caller's job changes only if it takes the returned object.
    // Cancel returns null.
    BatchForm f = new BatchForm(Script.Application, true);
    if (null != job)
        f.CurrentJob = new BatchJob(job);


    DialogResult ret = DialogResult.Cancel;
    // With no owner the dialog is shown without a parent window.
    if (null == owner)
        ret = f.ShowDialog();
    else
        ret = f.ShowDialog(owner);

    if ( DialogResult.OK == ret ) {
        // Returns the form's job, which is the copy made above, holding the dialog's edits.
        return f.CurrentJob;
    }
    return null;
}

/// <summary>
/// Compares FileRegion objects for fileList.Sort; col uses the file list's column numbers, 0 name,
/// 1 folder, 2 size, 3 date.
/// </summary>
private class FileRegionItemComparer : IComparer
{
    private int col;
    private SortOrder order;

    /// <summary>
    /// Defaults to the name column in ascending order.
    /// </summary>
    public FileRegionItemComparer()
    {
    col = 0;
    order = SortOrder.Ascending;
    }

    public FileRegionItemComparer(int column, SortOrder order)
    {
    col = column;
    this.order = order;
    }

    /// <summary>
    /// Plain files sort before folders in ascending order. Two folders compare by full path for
    /// both name columns, and they have no size.
    /// </summary>
    int IComparer.Compare(object x, object y)
    {
        // A column number outside 0 to 3 leaves 0, so all entries compare equal.
        int returnVal = 0;

        // Two files are compared with FileInfo read from disk on each comparison.
        if ( ((FileRegion)x).IsFolder == false && ((FileRegion)y).IsFolder == false ) {
            FileInfo xfinfo = new FileInfo( ((FileRegion)x).Filename );
            FileInfo yfinfo = new FileInfo( ((FileRegion)y).Filename );

            switch (col) {
                case 0:
                    // String.Compare with two arguments is culture-sensitive and case-sensitive.
                    returnVal = String.Compare( xfinfo.Name, yfinfo.Name );
                    break;
                case 1:
                    returnVal = String.Compare( xfinfo.DirectoryName, yfinfo.DirectoryName );
                    break;
                case 2:
                    // Larger files come first in ascending order.
                    returnVal = yfinfo.Length.CompareTo(xfinfo.Length);
                    break;
                case 3:
                    returnVal = xfinfo.LastWriteTime.CompareTo( yfinfo.LastWriteTime );
                    break;
            }
        } else {
            // handle the occasional folder/text interleave confusion
            if ( ((FileRegion)x).IsFolder && ((FileRegion)y).IsFolder ) {
                DirectoryInfo xdirinfo = new DirectoryInfo( ((FileRegion)x).Filename );
                DirectoryInfo ydirinfo = new DirectoryInfo( ((FileRegion)y).Filename );

                switch (col) {
                    case 0:
                        // Folders compare by full path for both column 0 and column 1, because the
                        // pattern shown in column 0 is not compared.
                        returnVal = String.Compare( ((FileRegion)x).Filename, ((FileRegion)y).Filename );
                        break;
                    case 1:
                        returnVal = String.Compare( ((FileRegion)x).Filename, ((FileRegion)y).Filename );
                        break;
                    case 2:
                        // Folders are equal on size, so their relative order depends on the sort
                        // algorithm.
                        returnVal = 0; // can't get size for folder
                        break;
                    case 3:
                        returnVal = xdirinfo.LastWriteTime.CompareTo( ydirinfo.LastWriteTime );
                        break;
                }

            } else {
                // A folder ranks after a file, for example file "a.wav" before any folder in
                // ascending order and after it once the result is negated for Descending.
                if ( ((FileRegion)x).IsFolder ) {
                    returnVal = 1;
                } else {
                    returnVal = -1;
                }
            }
        }

        // Descending negates every result, including the file-before-folder rule.
        if (order == SortOrder.Descending)
            returnVal *= -1;

        return returnVal;
    }
}

/// <summary>
/// Starts at -1, so the first click on any column starts an ascending sort.
/// </summary>
private int sortColumn = -1;

private void listViewFiles_ColumnClick(object sender, System.Windows.Forms.ColumnClickEventArgs e)
{
// A new column starts ascending; clicking the same column again flips the direction.
if (e.Column != sortColumn) {
    sortColumn = e.Column;
    Sorting = SortOrder.Ascending;
} else {
    if (Sorting == SortOrder.Ascending)
        Sorting = SortOrder.Descending;
    else
        Sorting = SortOrder.Ascending;
}

// The model is sorted, not the view, and the view is then rebuilt in the new order.
FileRegionItemComparer fileRegionItemComparer = new FileRegionItemComparer(e.Column, Sorting);
fileList.Sort(fileRegionItemComparer);
guiUpdateFileList();
}
    }
}
