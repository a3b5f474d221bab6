using Forge120.Script;
using Forge120.Script.Audio;
using Forge120.Script.Files;
using Forge120.Script.Effects;

namespace SoundForge.BatchConverter
{
	/// <summary>
	/// A batch job is an effect chain (ProcessList), a set of output renderers (RenderList), a
	/// metadata table and the file name it was last saved to or loaded from.
	/// </summary>
	public class BatchJob
	{
		public BatchJob()
		{
            m_ProcessList = new PresetLinkedList();
            m_RenderList = new PresetLinkedList();
		}
        /// <summary>
        /// Copies both preset lists preset by preset, so edits in the dialog leave the source job's
        /// lists untouched. The file name and metadata set are not copied; the new job starts with
        /// an empty file name and its own empty metadata table.
        /// </summary>
        public BatchJob(BatchJob bj) : this()
        {
            foreach (Preset p in bj.ProcessList)
            {
                m_ProcessList.Add(new Preset(p));
            }
            foreach(Preset p in bj.RenderList)
            {
                m_RenderList.Add(new Preset(p));
            }
        }

        string m_strFilename = "";
        public string Filename {
            get {
                return m_strFilename;
            }
            set {
                m_strFilename = value;
            }
        }


		public PresetLinkedList ProcessList {
			get {
                return m_ProcessList;
            }
		}

        public PresetLinkedList RenderList {
            get {
                return m_RenderList;
            }
        }

        /// <summary>
        /// The metadata to associate with rendered files which
        /// support metadata. Note but this collection is keyed
        /// by the metadata's four-char-code as a performance measure.
        /// </summary>
        public Metadata.MetaItemTable MetadataSet {
            get {
                return m_MetaSet;
            }
            set {
                m_MetaSet = value;
            }
        }


        public bool Save(string strFileName)
        {
            return BatchJobLoader.SaveToFile(this, strFileName);
        }

        /// <summary>
        /// Resets the job in place. References held elsewhere to the lists or the metadata table
        /// see the cleared state.
        /// </summary>
        public void Clear()
        {
            m_strFilename = "";
            ProcessList.Clear();
            RenderList.Clear();
            MetadataSet.Clear();
        }


        /// <summary>
        /// Test if any element of this batch description has changed.
        /// </summary>
        public bool HasChanged
        {
            get {
                if (MetadataSet.HasChanged || ProcessList.HasChanged || RenderList.HasChanged || MetaChange)
                    return true;
                return false;
            }
            // Setting false marks the job as saved. Every part's flag must be reset here, or the
            // getter would keep reporting a change.
            set {
                ProcessList.HasChanged = value;
                RenderList.HasChanged = value;
                MetadataSet.HasChanged = value;
                MetaChange = value;
            }
        }

        /// <summary>
        /// Set by any edit in the metadata text boxes or check boxes, before those edits are copied
        /// into MetadataSet.
        /// </summary>
        public bool MetaChange = false;

        private Metadata.MetaItemTable m_MetaSet = new Metadata.MetaItemTable();
        private PresetLinkedList m_ProcessList;
        private PresetLinkedList m_RenderList;
    }
}
