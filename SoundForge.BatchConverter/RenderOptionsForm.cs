/*
 * Lets the user edit a copy of the batch's output preset: the output format (renderer and
 * template), the text appended to file names, and the output folder. On load it fills the renderer
 * list from the host application, leaving out instrument renderers unless the batch has
 * instruments. It then sets each control from the cloned preset. Event handlers keep the preset's
 * template blob in step with the renderer and template choices, and cache the last blob while
 * "same format" is chosen. OK writes the remaining choices into the copy and hands it back through
 * Tag. Cancel never sets Tag.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace SoundForge.BatchConverter
{
	public class RenderOptionsForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.GroupBox grpFileFormat;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Label lblRenderer;
		private System.Windows.Forms.Label lblTemplate;

		/// <summary>
		/// Host application handle, used to list renderers and to look up the preset's owning
		/// renderer when a template is picked.
		/// </summary>
		private IScriptableApp forge = Script.Application;
		
		private System.Windows.Forms.GroupBox grpFilename;
		private System.Windows.Forms.TextBox textBoxFileNameAppend;
		private System.Windows.Forms.RadioButton radioFileNameSame;
		private System.Windows.Forms.GroupBox grpFileFolder;
		private System.Windows.Forms.CheckBox checkBoxPreserveSource;
		private System.Windows.Forms.TextBox textBoxFolder;
		private System.Windows.Forms.RadioButton radioFolderSame;
		private System.Windows.Forms.ComboBox comboBoxRenderers;
		private System.Windows.Forms.Button btnChangePreset;
		private System.Windows.Forms.RadioButton radioFormatSame;
		private System.Windows.Forms.RadioButton radioFormatConvert;
		private System.Windows.Forms.RadioButton radioFileNameConvert;
		private System.Windows.Forms.RadioButton radioFolderConvert;
		private System.Windows.Forms.Button btnOK;

		/// <summary>
		/// Static, so a folder chosen or typed in one dialog becomes the start folder of the next.
		/// It is also the base for relative paths and the fallback when a path cannot be resolved.
		/// </summary>
		private static string outputFolderDefault = @"C:\";

		private Button btnBrowse;
		private System.Windows.Forms.FolderBrowserDialog chooseFolder;
		private System.Windows.Forms.ComboBox comboBoxTemplates;
		/// <summary>
		/// Consulted by renderer extension to decide whether the custom-template button may be
		/// enabled.
		/// </summary>
		private Rules batchRules = new Rules();

		/// <summary>
		/// Working copy that every handler edits; it is handed out through Tag only when OK is
		/// pressed.
		/// </summary>
		private Preset presetIn;
		// whether the batch holds an instrument file, so instrument renderers may be listed
		private bool fHaveInstruments;
		/// <summary>
		/// Template blob saved when "same format" is chosen, so switching back to convert restores
		/// it instead of resetting to template 0.
		/// </summary>
		private ISfGenericPreset gPresetLast = null;

		private System.ComponentModel.Container components = null;

		public RenderOptionsForm(Preset presetFromBatchForm, bool fHaveInstrumentsIn)
		{
			fHaveInstruments = fHaveInstrumentsIn;
			// The "?" placeholder is replaced on the caller's own preset before cloning, so both
			// the caller and the copy end up holding the default folder.
			if(presetFromBatchForm.OutFolder == "?")
				presetFromBatchForm.OutFolder = outputFolderDefault;
			InitializeComponent();
			
			presetIn = presetFromBatchForm.ClonePreset();
		}
		
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		
		#region Designer-generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RenderOptionsForm));
			this.btnCancel = new System.Windows.Forms.Button();
			this.grpFileFormat = new System.Windows.Forms.GroupBox();
			this.comboBoxTemplates = new System.Windows.Forms.ComboBox();
			this.btnChangePreset = new System.Windows.Forms.Button();
			this.lblRenderer = new System.Windows.Forms.Label();
			this.comboBoxRenderers = new System.Windows.Forms.ComboBox();
			this.radioFormatSame = new System.Windows.Forms.RadioButton();
			this.radioFormatConvert = new System.Windows.Forms.RadioButton();
			this.lblTemplate = new System.Windows.Forms.Label();
			this.grpFilename = new System.Windows.Forms.GroupBox();
			this.textBoxFileNameAppend = new System.Windows.Forms.TextBox();
			this.radioFileNameSame = new System.Windows.Forms.RadioButton();
			this.radioFileNameConvert = new System.Windows.Forms.RadioButton();
			this.grpFileFolder = new System.Windows.Forms.GroupBox();
			this.checkBoxPreserveSource = new System.Windows.Forms.CheckBox();
			this.textBoxFolder = new System.Windows.Forms.TextBox();
			this.radioFolderSame = new System.Windows.Forms.RadioButton();
			this.radioFolderConvert = new System.Windows.Forms.RadioButton();
			this.btnBrowse = new System.Windows.Forms.Button();
			this.btnOK = new System.Windows.Forms.Button();
			this.chooseFolder = new System.Windows.Forms.FolderBrowserDialog();
			this.grpFileFormat.SuspendLayout();
			this.grpFilename.SuspendLayout();
			this.grpFileFolder.SuspendLayout();
			this.SuspendLayout();
			// 
			// btnCancel
			// 
			this.btnCancel.AccessibleDescription = null;
			this.btnCancel.AccessibleName = null;
			resources.ApplyResources(this.btnCancel, "btnCancel");
			this.btnCancel.BackgroundImage = null;
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Font = null;
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// grpFileFormat
			// 
			this.grpFileFormat.AccessibleDescription = null;
			this.grpFileFormat.AccessibleName = null;
			resources.ApplyResources(this.grpFileFormat, "grpFileFormat");
			this.grpFileFormat.BackgroundImage = null;
			this.grpFileFormat.Controls.Add(this.comboBoxTemplates);
			this.grpFileFormat.Controls.Add(this.btnChangePreset);
			this.grpFileFormat.Controls.Add(this.lblRenderer);
			this.grpFileFormat.Controls.Add(this.comboBoxRenderers);
			this.grpFileFormat.Controls.Add(this.radioFormatSame);
			this.grpFileFormat.Controls.Add(this.radioFormatConvert);
			this.grpFileFormat.Controls.Add(this.lblTemplate);
			this.grpFileFormat.Font = null;
			this.grpFileFormat.Name = "grpFileFormat";
			this.grpFileFormat.TabStop = false;
			// 
			// comboBoxTemplates
			// 
			this.comboBoxTemplates.AccessibleDescription = null;
			this.comboBoxTemplates.AccessibleName = null;
			resources.ApplyResources(this.comboBoxTemplates, "comboBoxTemplates");
			this.comboBoxTemplates.BackgroundImage = null;
			this.comboBoxTemplates.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxTemplates.Font = null;
			this.comboBoxTemplates.Name = "comboBoxTemplates";
			this.comboBoxTemplates.SelectionChangeCommitted += new System.EventHandler(this.comboBoxTemplates_SelectionChangeCommitted);
			// 
			// btnChangePreset
			// 
			this.btnChangePreset.AccessibleDescription = null;
			this.btnChangePreset.AccessibleName = null;
			resources.ApplyResources(this.btnChangePreset, "btnChangePreset");
			this.btnChangePreset.BackgroundImage = null;
			this.btnChangePreset.Font = null;
			this.btnChangePreset.Name = "btnChangePreset";
			this.btnChangePreset.Click += new System.EventHandler(this.btnChangePreset_Click);
			// 
			// lblRenderer
			// 
			this.lblRenderer.AccessibleDescription = null;
			this.lblRenderer.AccessibleName = null;
			resources.ApplyResources(this.lblRenderer, "lblRenderer");
			this.lblRenderer.Font = null;
			this.lblRenderer.Name = "lblRenderer";
			// 
			// comboBoxRenderers
			// 
			this.comboBoxRenderers.AccessibleDescription = null;
			this.comboBoxRenderers.AccessibleName = null;
			resources.ApplyResources(this.comboBoxRenderers, "comboBoxRenderers");
			this.comboBoxRenderers.BackgroundImage = null;
			this.comboBoxRenderers.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxRenderers.Font = null;
			this.comboBoxRenderers.Name = "comboBoxRenderers";
			this.comboBoxRenderers.Sorted = true;
			this.comboBoxRenderers.SelectionChangeCommitted += new System.EventHandler(this.comboBoxRenderers_SelectionChangeCommitted);
			// 
			// radioFormatSame
			// 
			this.radioFormatSame.AccessibleDescription = null;
			this.radioFormatSame.AccessibleName = null;
			resources.ApplyResources(this.radioFormatSame, "radioFormatSame");
			this.radioFormatSame.BackgroundImage = null;
			this.radioFormatSame.Font = null;
			this.radioFormatSame.Name = "radioFormatSame";
			this.radioFormatSame.CheckedChanged += new System.EventHandler(this.radioFormatSame_CheckedChanged);
			// 
			// radioFormatConvert
			// 
			this.radioFormatConvert.AccessibleDescription = null;
			this.radioFormatConvert.AccessibleName = null;
			resources.ApplyResources(this.radioFormatConvert, "radioFormatConvert");
			this.radioFormatConvert.BackgroundImage = null;
			this.radioFormatConvert.Font = null;
			this.radioFormatConvert.Name = "radioFormatConvert";
			// 
			// lblTemplate
			// 
			this.lblTemplate.AccessibleDescription = null;
			this.lblTemplate.AccessibleName = null;
			resources.ApplyResources(this.lblTemplate, "lblTemplate");
			this.lblTemplate.Font = null;
			this.lblTemplate.Name = "lblTemplate";
			// 
			// grpFilename
			// 
			this.grpFilename.AccessibleDescription = null;
			this.grpFilename.AccessibleName = null;
			resources.ApplyResources(this.grpFilename, "grpFilename");
			this.grpFilename.BackgroundImage = null;
			this.grpFilename.Controls.Add(this.textBoxFileNameAppend);
			this.grpFilename.Controls.Add(this.radioFileNameSame);
			this.grpFilename.Controls.Add(this.radioFileNameConvert);
			this.grpFilename.Font = null;
			this.grpFilename.Name = "grpFilename";
			this.grpFilename.TabStop = false;
			// 
			// textBoxFileNameAppend
			// 
			this.textBoxFileNameAppend.AccessibleDescription = null;
			this.textBoxFileNameAppend.AccessibleName = null;
			resources.ApplyResources(this.textBoxFileNameAppend, "textBoxFileNameAppend");
			this.textBoxFileNameAppend.BackgroundImage = null;
			this.textBoxFileNameAppend.Font = null;
			this.textBoxFileNameAppend.Name = "textBoxFileNameAppend";
			this.textBoxFileNameAppend.TextChanged += new System.EventHandler(this.textBoxFileNameAppend_TextChanged);
			// 
			// radioFileNameSame
			// 
			this.radioFileNameSame.AccessibleDescription = null;
			this.radioFileNameSame.AccessibleName = null;
			resources.ApplyResources(this.radioFileNameSame, "radioFileNameSame");
			this.radioFileNameSame.BackgroundImage = null;
			this.radioFileNameSame.Font = null;
			this.radioFileNameSame.Name = "radioFileNameSame";
			// 
			// radioFileNameConvert
			// 
			this.radioFileNameConvert.AccessibleDescription = null;
			this.radioFileNameConvert.AccessibleName = null;
			resources.ApplyResources(this.radioFileNameConvert, "radioFileNameConvert");
			this.radioFileNameConvert.BackgroundImage = null;
			this.radioFileNameConvert.Font = null;
			this.radioFileNameConvert.Name = "radioFileNameConvert";
			// 
			// grpFileFolder
			// 
			this.grpFileFolder.AccessibleDescription = null;
			this.grpFileFolder.AccessibleName = null;
			resources.ApplyResources(this.grpFileFolder, "grpFileFolder");
			this.grpFileFolder.BackgroundImage = null;
			this.grpFileFolder.Controls.Add(this.checkBoxPreserveSource);
			this.grpFileFolder.Controls.Add(this.textBoxFolder);
			this.grpFileFolder.Controls.Add(this.radioFolderSame);
			this.grpFileFolder.Controls.Add(this.radioFolderConvert);
			this.grpFileFolder.Controls.Add(this.btnBrowse);
			this.grpFileFolder.Font = null;
			this.grpFileFolder.Name = "grpFileFolder";
			this.grpFileFolder.TabStop = false;
			// 
			// checkBoxPreserveSource
			// 
			this.checkBoxPreserveSource.AccessibleDescription = null;
			this.checkBoxPreserveSource.AccessibleName = null;
			resources.ApplyResources(this.checkBoxPreserveSource, "checkBoxPreserveSource");
			this.checkBoxPreserveSource.BackgroundImage = null;
			this.checkBoxPreserveSource.Font = null;
			this.checkBoxPreserveSource.Name = "checkBoxPreserveSource";
			// 
			// textBoxFolder
			// 
			this.textBoxFolder.AccessibleDescription = null;
			this.textBoxFolder.AccessibleName = null;
			resources.ApplyResources(this.textBoxFolder, "textBoxFolder");
			this.textBoxFolder.BackgroundImage = null;
			this.textBoxFolder.Font = null;
			this.textBoxFolder.Name = "textBoxFolder";
			this.textBoxFolder.Validating += new System.ComponentModel.CancelEventHandler(this.textBoxFolder_Validating);
			this.textBoxFolder.TextChanged += new System.EventHandler(this.textBoxFolder_TextChanged);
			// 
			// radioFolderSame
			// 
			this.radioFolderSame.AccessibleDescription = null;
			this.radioFolderSame.AccessibleName = null;
			resources.ApplyResources(this.radioFolderSame, "radioFolderSame");
			this.radioFolderSame.BackgroundImage = null;
			this.radioFolderSame.Font = null;
			this.radioFolderSame.Name = "radioFolderSame";
			this.radioFolderSame.CheckedChanged += new System.EventHandler(this.radioFolderSame_CheckedChanged);
			// 
			// radioFolderConvert
			// 
			this.radioFolderConvert.AccessibleDescription = null;
			this.radioFolderConvert.AccessibleName = null;
			resources.ApplyResources(this.radioFolderConvert, "radioFolderConvert");
			this.radioFolderConvert.BackgroundImage = null;
			this.radioFolderConvert.Font = null;
			this.radioFolderConvert.Name = "radioFolderConvert";
			this.radioFolderConvert.CheckedChanged += new System.EventHandler(this.radioFolderConvert_CheckedChanged);
			// 
			// btnBrowse
			// 
			this.btnBrowse.AccessibleDescription = null;
			this.btnBrowse.AccessibleName = null;
			resources.ApplyResources(this.btnBrowse, "btnBrowse");
			this.btnBrowse.BackgroundImage = null;
			this.btnBrowse.Font = null;
			this.btnBrowse.Name = "btnBrowse";
			this.btnBrowse.Click += new System.EventHandler(this.btnBrowse_Click);
			// 
			// btnOK
			// 
			this.btnOK.AccessibleDescription = null;
			this.btnOK.AccessibleName = null;
			resources.ApplyResources(this.btnOK, "btnOK");
			this.btnOK.BackgroundImage = null;
			this.btnOK.Font = null;
			this.btnOK.Name = "btnOK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// chooseFolder
			// 
			resources.ApplyResources(this.chooseFolder, "chooseFolder");
			// 
			// RenderOptionsForm
			// 
			this.AcceptButton = this.btnOK;
			this.AccessibleDescription = null;
			this.AccessibleName = null;
			resources.ApplyResources(this, "$this");
			this.BackgroundImage = null;
			this.CancelButton = this.btnCancel;
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.grpFileFolder);
			this.Controls.Add(this.grpFileFormat);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.grpFilename);
			this.Font = null;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = null;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "RenderOptionsForm";
			this.Load += new System.EventHandler(this.RenderOptionsForm_Load);
			this.grpFileFormat.ResumeLayout(false);
			this.grpFilename.ResumeLayout(false);
			this.grpFilename.PerformLayout();
			this.grpFileFolder.ResumeLayout(false);
			this.grpFileFolder.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion

		#region GUI Logic
		private void RenderOptionsForm_Load(object sender, System.EventArgs e)
		{
			// Renderers must be listed first, because guiLoadSettings selects items in
			// comboBoxRenderers by index.
			guiGetRenderers();
			guiLoadSettings();
			
			Cursor = Cursors.Default;	

			chooseFolder.SelectedPath = outputFolderDefault;
		}

		/// <summary>
		/// Replaces invalid path characters and the wildcards ? and * with underscores, roots
		/// relative paths at the default folder, then normalizes the path. Example with default
		/// "C:\": "out*dir" becomes "out_dir", then "C:\out_dir". If GetFullPath throws, the
		/// default folder is returned instead.
		/// </summary>
		private String guiCleanupOutFolder(String szFolder)
		{
			char[] charsInvalid = System.IO.Path.GetInvalidPathChars();

			if(szFolder.IndexOfAny(charsInvalid) >= 0)
			{
				foreach(char cTmp in charsInvalid)
					szFolder = szFolder.Replace(cTmp.ToString(),"_");
			}

			szFolder = szFolder.Replace("?","_");
			szFolder = szFolder.Replace("*","_");

			if(!System.IO.Path.IsPathRooted(szFolder))
				szFolder = System.IO.Path.Combine(outputFolderDefault, szFolder);
			
			try
			{
				szFolder = System.IO.Path.GetFullPath(szFolder);
			}
			catch 
			{
				szFolder = outputFolderDefault;
			}

			return szFolder;
		}
		
		/// <summary>
		/// Copies the radio and text choices into presetIn and publishes it. It returns true in
		/// every case, so OK always closes the dialog.
		/// </summary>
		private bool guiFinalizePreset()
		{
			String chTmp;

			// When converting, the renderer and template fields were already set by the selection
			// handlers, so nothing is changed here.
			if(radioFormatConvert.Checked)
			{
			}
			else // reset to default
			{
				presetIn.PresetName = Rules.SameAsSource;
				presetIn.OwnerNameText = Rules.SameAsSource;
			}

			if(radioFileNameSame.Checked)
				presetIn.OutFileAppend = Rules.SameAsSource;
			else
			{
				chTmp = textBoxFileNameAppend.Text;
				// Empty append text counts as "same as source", not as an empty suffix.
				if(chTmp.Length > 0)
					presetIn.OutFileAppend = chTmp;
				else
					presetIn.OutFileAppend = Rules.SameAsSource;
			}
			
			if(radioFolderSame.Checked)
				presetIn.OutFolder = Rules.SameAsSource;
			else
			{
				chTmp = textBoxFolder.Text;
				if(chTmp.Length > 0)
					presetIn.OutFolder = guiCleanupOutFolder(chTmp);
				else
					presetIn.OutFolder = Rules.SameAsSource;
			}

			// The checkbox is enabled only while "convert folder" is selected, so subfolders are
			// never kept for a same-folder output.
			if(checkBoxPreserveSource.Enabled)
				presetIn.OutPreserveSubfolders = checkBoxPreserveSource.Checked;
			else
				presetIn.OutPreserveSubfolders = false;

			Tag = presetIn;
		
			return true;
		}

		private void guiGetRenderers()
		{			
			// Get available renderers from SoundForge
			foreach(ISfRenderer rend in forge.Renderers)
			{
				// Instrument renderers are offered only when the batch holds an instrument file.
				if(rend.IsInstrument && !fHaveInstruments)
					continue;
				// Create a wrapper that returns a friendly name instead of object name
				RenderWrapper rw = new RenderWrapper(rend);
				comboBoxRenderers.Items.Add(rw);
			}
		}

		/// <summary>
		/// Set up GUI elements based on presetIn content
		/// </summary>
		private void guiLoadSettings()
		{
			// Get the preset from BatchForm (through presetIn)
			// and set up controls appropriately
			
			// preset content
			String name		= presetIn.OwnerNameText;	// renderer the preset

			// filename content
			String foName	= presetIn.OutFileAppend;	// appended text

			// folder settings
			String foFolder	= presetIn.OutFolder;		// output folder

			ResourceMgr resMan = new ResourceMgr(); // Resource Manager

			// Setting radioFormatSame fires its CheckedChanged handler, which disables the format
			// controls and caches the blob. Index 0 is the first renderer in sorted order.
			if(name == Rules.SameAsSource)
			{
				// enable whatever is the default
				radioFormatSame.Checked = true;
				comboBoxRenderers.SelectedIndex = 0;
			}
			else // Convert to format...
			{
				radioFormatConvert.Checked = true;

				comboBoxTemplates.Items.Clear();
				
				// The renderer is matched by Guid or by Name. If nothing matches, foundIdx stays 0
				// and the first renderer is selected.
				if(name == presetIn.GetDisplayText())
				{
					int foundIdx = 0; // index of the matching renderer
					
					for(int w=0; w < comboBoxRenderers.Items.Count; ++w)
					{
						RenderWrapper rw = (RenderWrapper)comboBoxRenderers.Items[w];
						if(name == rw.RenderObject.Guid || name == rw.RenderObject.Name) // Or by Guid or Name
						{
							foundIdx = w;
							break;
						}
					}
					
					comboBoxRenderers.SelectedIndex = foundIdx;
					RenderWrapper rend = (comboBoxRenderers.SelectedItem as RenderWrapper);
					if(rend != null)
					{
						ISfRenderer nRend = rend.RenderObject;

						// An empty preset name means no template was chosen yet, so the renderer's
						// first template becomes the default.
						if(presetIn.PresetName == "")
						{
							// Get a default preset
							presetIn.OwnerNameText = nRend.Name;
							presetIn.PresetBlob = nRend.GetTemplate(0);
						}
						
						guiGetTemplates(nRend, presetIn.PresetName);
					}
				}
				else
				{
					// A name that does not match the preset's display text shows a problem entry,
					// and template editing is turned off.
					comboBoxTemplates.Items.Add(resMan.GetString("comboBoxTemplates.Problem"));
					btnChangePreset.Enabled = false;
				}
			}

			// Get filename options from preset
			if(foName == Rules.SameAsSource)
				radioFileNameSame.Checked = true;
			else
			{
				radioFileNameConvert.Checked = true;
				// Setting Text fires textBoxFileNameAppend_TextChanged, which also checks
				// radioFileNameConvert.
				textBoxFileNameAppend.Text = foName;
			}
			
			// Get folder options from preset
			if(foFolder == Rules.SameAsSource)
			{
				// The default folder is put in the text box first. Its TextChanged handler checks
				// radioFolderConvert, so radioFolderSame must be checked afterwards to win.
				textBoxFolder.Text = outputFolderDefault;
				radioFolderSame.Checked = true;
			}
			else
			{
				textBoxFolder.Text = foFolder;
				radioFolderConvert.Checked = true;
			}
			
			// Get preserveSubfolders options from preset
			checkBoxPreserveSource.Checked = presetIn.OutPreserveSubfolders;
		}
		
		/// <summary>
		/// Get the available templates for the currently selected renderer and adds them to listbox
		/// </summary>
		private void guiGetTemplates(ISfRenderer rend, string text)
		{
			ResourceMgr resMan = new ResourceMgr(); // Resource Manager

			// Clear whatever templates may be present...
			comboBoxTemplates.Items.Clear();

			// Each template is listed by name. Changing the selection later looks the template up
			// by that same name string.
			ISfPresetList templates = rend.Templates;

			if(rend.Templates == null) 
			{
				// "(No Templates)"
				comboBoxTemplates.Items.Add(resMan.GetString("comboBoxTemplates.NoTemplate"));
				btnChangePreset.Enabled = false;
			}
			else
			{
				foreach(ISfGenericPreset preset in templates)
					comboBoxTemplates.Items.Add(preset.Name);

				// Check rules
				if(batchRules.NoCustomTemplate(rend.Extension))
					btnChangePreset.Enabled = false;
				else
					btnChangePreset.Enabled = true;
			}

			// Set the current selection
			if(text != null && text != "")
				comboBoxTemplates.SelectedItem = text;
			else
				comboBoxTemplates.SelectedIndex = 0;

		}

		private void guiChangeRenderPresetbyItem()
		{
			RenderWrapper rend = (RenderWrapper)comboBoxRenderers.SelectedItem;
			if(rend == null) return;

			ISfRenderer nRend = rend.RenderObject;
			// Changing the renderer always resets to its first template, and the blob and owner
			// name are updated to match.
			ISfGenericPreset tmp = nRend.GetTemplate(0);

			guiGetTemplates(nRend, tmp.Name);
			presetIn.OwnerNameText = nRend.Name;
			presetIn.PresetBlob = tmp;
		}

		/// <summary>
		/// Two null blobs are compared by name. If only one is null they differ; otherwise the
		/// bytes are compared one by one. Example: {1,2} against {1,3} returns false at index 1,
		/// and {1,2} against {1,2,0} returns false on length.
		/// </summary>
		private bool ArePresetsTheSame(ISfGenericPreset p1, ISfGenericPreset p2)
		{
			byte[] b1 = p1.Bytes;
			byte[] b2 = p2.Bytes;

			if(b1 == null && null == b2)
				return (p1.Name == p2.Name);

			// One has blob, one none
			if( (b1 == null) || (null == b2) )
				return false;

			if(b1.Length != b2.Length) return false;

			for(int i=0; i < b1.Length; ++i)
			{
				if(b1[i] != b2[i]) return false;
			}

			return true;
		}
		
		private void guiChangeRenderPresetbyDialog()
		{
			// Change the preset by displaying the preset dialog
			RenderWrapper rend = (RenderWrapper)comboBoxRenderers.SelectedItem;
			ISfRenderer nRend = rend.RenderObject;
			ISfGenericPreset tmp = presetIn.PresetBlob;

			// The renderer's template dialog is owned by this form and starts from the current
			// blob. A null result means nothing was chosen.
			ISfGenericPreset gPresetOut = nRend.ChooseTemplate(Handle, tmp);

			if(gPresetOut != null)
			{
				// Set default values on comboBoxTemplate
				String curPresetName = (tmp != null) ? tmp.Name : null;

				// Check if changed or not? With no preset yet, the chosen one is taken.
				if(tmp == null || !ArePresetsTheSame(tmp, gPresetOut))
				{
					curPresetName = gPresetOut.Name;
					presetIn.PresetBlob = gPresetOut;
				}
				
				guiGetTemplates(nRend, curPresetName); // update list
			}
			else
			{	// No preset chosen, reload selected item
				if(tmp != null)
					guiGetTemplates(nRend, tmp.Name);
				else
				{
					ResourceMgr resMan = new ResourceMgr();
					// With no blob to fall back on, the list selects the template named by the
					// default-template resource string.
					guiGetTemplates(nRend, resMan.GetString("bc.DefaultTemplate"));
				}
			}
		}
		
		#endregion //---------------------------------------------------------------
		
		#region Some GUI Events --------------------------------------------------
		private void btnChangePreset_Click(object sender, System.EventArgs e)
		{
			// change preset by dialog
			guiChangeRenderPresetbyDialog();
		}

		private void comboBoxRenderers_SelectionChangeCommitted(object sender, System.EventArgs e)
		{
			// Change preset by selected item
			guiChangeRenderPresetbyItem();
		}

		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
		}

		private void btnOK_Click(object sender, System.EventArgs e)
		{
			if(guiFinalizePreset()) DialogResult = DialogResult.OK;
		}

		private void btnBrowse_Click(object sender, System.EventArgs e)
		{
			ResourceMgr resMan = new ResourceMgr();

			chooseFolder.Description = resMan.GetString("chooseFolder.Description");
			chooseFolder.ShowNewFolderButton = true;
			
			// An empty text box opens the browser at the default folder.
			if(textBoxFolder.Text.Length > 0)
				chooseFolder.SelectedPath = textBoxFolder.Text;
			else
				chooseFolder.SelectedPath = outputFolderDefault;

			chooseFolder.ShowDialog();
			// SelectedPath was set above, so closing the browser without choosing writes the same
			// path back into the text box.
			if(chooseFolder.SelectedPath != "")
			{
				textBoxFolder.Text = chooseFolder.SelectedPath;
				outputFolderDefault = chooseFolder.SelectedPath;
			}

		}

		/// <summary>
		/// Set appropriate rule when appended text changes
		/// </summary>
		private void textBoxFileNameAppend_TextChanged(object sender, System.EventArgs e)
		{
			// Any change to the text, including one made in code, switches the rule to "append
			// text".
			radioFileNameConvert.Checked = true;
		}

		/* Folder */
		
		// If text is changed manually, set to convert to this name
		private void textBoxFolder_TextChanged(object sender, System.EventArgs e)
		{
			// Set rule to convert to this folder if text is changed
			radioFolderConvert.Checked = true;
		}

		private void textBoxFolder_Validating(object sender, CancelEventArgs e)
		{
			TextBox textBox = (TextBox)sender;
			// Cleanup runs when focus leaves the box. Empty text is left alone and later counts as
			// "same folder".
			if(textBox.TextLength > 0)
			{
				textBox.Text = guiCleanupOutFolder(textBox.Text);
				outputFolderDefault = textBox.Text;
			}
		}

		private void radioFolderConvert_CheckedChanged(object sender, System.EventArgs e)
		{
			checkBoxPreserveSource.Enabled = true;
		}

		private void radioFolderSame_CheckedChanged(object sender, System.EventArgs e)
		{
			// The checkbox is cleared as well as disabled, so a stale check cannot come back on a
			// later switch to convert.
			checkBoxPreserveSource.Checked = false;
			checkBoxPreserveSource.Enabled = false;
		}

		
		private void comboBoxTemplates_SelectionChangeCommitted(object sender, System.EventArgs e)
		{
			// The renderer is found from the preset's owner, and the template is fetched by the
			// selected name.
			ISfRenderer rend = forge.FindRenderer(presetIn.PresetOwner, "");
			presetIn.PresetBlob = rend.GetTemplate(comboBoxTemplates.SelectedItem);
		}

		private void radioFormatSame_CheckedChanged(object sender, System.EventArgs e)
		{
			RadioButton radio = (RadioButton)sender;
			// The handler runs both when this radio is checked and when it is unchecked, so it
			// handles both directions; radioFormatConvert has no handler of its own.
			if(radio.Checked == true)
			{
				// using file's format
				comboBoxRenderers.Enabled = false;
				comboBoxTemplates.Enabled = false;
				btnChangePreset.Enabled = false;

				// save cached current render options
				if(presetIn.PresetBlob != null && presetIn.PresetBlob.Name != Rules.SameAsSource)
					gPresetLast = presetIn.PresetBlob;
				else
					gPresetLast = null;			
			}
			else
			{
				// Convert to format
				comboBoxRenderers.Enabled = true;
				comboBoxTemplates.Enabled = true;
				btnChangePreset.Enabled = true;


				// Try to restore cached options
				if(gPresetLast != null)
				{
					// restore the preset
					presetIn.PresetBlob = gPresetLast;
				}
				else // nothing cached
				{
					// start from default options
					guiChangeRenderPresetbyItem();
				}
			}
		}
		
		#endregion

	}
}
