/*
 * Holds one batch job: the ordered effect presets, the output renderers, the metadata table and
 * the job's file name. Each task list tracks its own changes, while metadata changes are tracked
 * in a flag set through MetaChange. HasChanged combines all three. The file name is marked
 * XmlIgnore, so it is not serialized with the job.
 */
using System;
using System.Xml.Serialization;


namespace SoundForge.BatchConverter
{
    [Serializable]
    public partial class BatchJob
    {
        protected Metadata metadataSet;
        protected TaskList processList;
        protected TaskList renderList;
        protected string filename;
        public TaskList ProcessList
        {
            get { return processList; }
        }
        public TaskList RenderList
        {
            get { return renderList; }
        }
        public Metadata MetadataSet
        {
            get { return metadataSet; }
            set { metadataSet = value; }
        }
        /// <summary>
        /// Write-only; the form sets it when a metadata box changes and clears it after filling the
        /// boxes.
        /// </summary>
        public bool MetaChange
        {
            set { metaHasChanged = value; }
        }
        public bool HasChanged
        {
            // Dirty when either task list or the metadata flag is set; Loaded, Saved and Clear
            // reset all three.
            get { return processList.HasChanged | renderList.HasChanged | metaHasChanged; }
        }
        /// <summary>
        /// Loaded and Saved have the same effect: the job counts as unchanged afterwards.
        /// </summary>
        public void Loaded()
        {
            processList.HasChanged = false;
            renderList.HasChanged = false;
            metaHasChanged = false;
        }
        public void Saved()
        {
            processList.HasChanged = false;
            renderList.HasChanged = false;
            metaHasChanged = false;
        }
        /// <summary>
        /// Not serialized, so whoever loads or saves the job sets it.
        /// </summary>
        [XmlIgnore]
        public string Filename
        {
            get { return filename; }
            set { filename = value; }
        }
        /// <summary>
        /// Clears the contents in place; Filename becomes "", not null.
        /// </summary>
        public void Clear()
        {
            processList.Clear();
            renderList.Clear();
            metadataSet.Clear();

            renderList.HasChanged = false;
            processList.HasChanged = false;
            metaHasChanged = false;
            filename = "";
        }

        private bool metaHasChanged = false;
        /// <summary>
        /// Filename stays null here, which the form treats like "" when checking for an untitled
        /// job.
        /// </summary>
        public BatchJob()
        {
            processList = new TaskList();
            renderList = new TaskList();
            metadataSet = new Metadata();

            renderList.HasChanged = false;
            processList.HasChanged = false;
            metaHasChanged = false;
        }
        /// <summary>
        /// Copy constructor: lists and metadata are cloned and start clean, only the filename is
        /// shared.
        /// </summary>
        public BatchJob(BatchJob job)
        {
            // The copy gets its own clones of the lists and the metadata, so edits to it do not
            // change the original job.
            processList = job.processList.Clone();
            renderList = job.renderList.Clone();
            metadataSet = job.metadataSet.Clone();

            renderList.HasChanged = false;
            processList.HasChanged = false;
            metaHasChanged = false;
            filename = job.filename;
        }

    }

}
