/*
 * Holds the metadata edits a batch job applies: one MetaItem per field code, kept in a hashtable,
 * with named properties for the common fields. GetSummaryInfo copies a file's current summary and
 * lays the edits over it. A forced item always overwrites, and an empty forced text clears the
 * field; non-forced keywords are merged; other items only fill fields that are empty. Each call
 * also recounts ChangeCount, which callers read afterwards to decide whether to write the summary
 * back.
 */
using System;
using System.Collections.Generic;
using System.Collections;

namespace SoundForge.BatchConverter
{
    public class Metadata
    {
        /// <summary>
        /// Keyed by boxed uint codes; a code with no entry reads back as null through the indexer.
        /// </summary>
        private Hashtable list = new Hashtable();
        private int changeCount = 0;	// makes it easier to not have to repeatedly calculate if things need to be updated.

        public int ChangeCount
        {
            get { return changeCount; }
        }
        public int Count
        {
            get { return list.Count; }
        }
        /// <summary>
        /// Assigning null removes the entry instead of storing null, so Count includes only fields
        /// that have an item.
        /// </summary>
        public MetaItem this[uint fcc]
        {
            get { return (MetaItem)list[fcc]; }
            set
            {
                if (null != value)
                    list[fcc]=value;
                else
                    list.Remove(fcc);
            }
        }

        public static uint fccArtist { get { return 1414676809u; } }       // 'IART'
        public static uint fccAlbum { get { return 1129468745u; } }        // 'ISRC'
        public static uint fccTrackNo { get { return 1262703188u; } }      // 'TRCK'
        public static uint fccTitle { get { return 1296125513u; } }        // 'INAM'
        public static uint fccGenre { get { return 1380861769u; } }        // 'IGNR'
        public static uint fccSubject { get { return 1245860681u; } }      // 'ISBJ'
        public static uint fccEngineer { get { return 1196311881u; } }     // 'IENG'
        public static uint fccCopyright { get { return 1347371849u; } }    // 'ICOP'
        public static uint fccCreationDate { get { return 1146241865u; } } // 'ICRD'
        public static uint fccComments { get { return 1414349641u; } }     // 'ICMT'
        public static uint fccLocation { get { return 1094930252u; } }     // 'LOCA'
        public static uint fccWebPage { get { return 1280464212u; } }      // 'TURL'
        public static uint fccKeywords { get { return 1497713481u; } }     // 'IKEY'

        public MetaItem Artist
        {
            get { return this[fccArtist]; }
            set { this[fccArtist]=value; }
        }
        public MetaItem Album
        {
            get { return this[fccAlbum]; }
            set { this[fccAlbum]=value; }
        }
        public MetaItem TrackNo
        {
            get { return this[fccTrackNo]; }
            set { this[fccTrackNo]=value; }
        }
        public MetaItem Title
        {
            get { return this[fccTitle]; }
            set { this[fccTitle]=value; }
        }
        public MetaItem Genre
        {
            get { return this[fccGenre]; }
            set { this[fccGenre]=value; }
        }
        public MetaItem Subject
        {
            get { return this[fccSubject]; }
            set { this[fccSubject]=value; }
        }
        public MetaItem Engineer
        {
            get { return this[fccEngineer]; }
            set { this[fccEngineer]=value; }
        }
        public MetaItem Copyright
        {
            get { return this[fccCopyright]; }
            set { this[fccCopyright]=value; }
        }
        public MetaItem CreationDate
        {
            get { return this[fccCreationDate]; }
            set { this[fccCreationDate]=value; }
        }
        public MetaItem Comments
        {
            get { return this[fccComments]; }
            set { this[fccComments]=value; }
        }
        public MetaItem Location
        {
            get { return this[fccLocation]; }
            set { this[fccLocation]=value; }
        }
        public MetaItem WebPage
        {
            get { return this[fccWebPage]; }
            set { this[fccWebPage]=value; }
        }
        public MetaItem Keywords
        {
            get { return this[fccKeywords]; }
            set { this[fccKeywords]=value; }
        }

        public Metadata()
        {
        }

        /// <summary>
        /// Deep copy: each MetaItem is duplicated, so changes to the clone's items do not reach
        /// this set.
        /// </summary>
        public Metadata Clone()
        {
            Metadata clone = new Metadata();
            foreach(uint fcc in list.Keys)
            {
                clone[fcc] = new MetaItem(this[fcc]);
            }
            return clone;
        }

        /// <summary>
        /// Merges two sets of keywords into one set, adding ';' separators as needed
        /// Will also sort keywords to make the list look nicer.
        /// </summary>
        /// <param name="szKeys1">First set of keywords</param>
        /// <param name="szKeys2">Second set of keywords</param>
        /// <returns></returns>
        public static string MergeKeywords(string szKeys1, string szKeys2)
        {
            // An empty or null second set returns the first set, and an empty first set becomes
            // null in that case. An empty first set with a non-empty second returns the second
            // unchanged and unsorted.
            if (null == szKeys2 || szKeys2 == "") 
                return (szKeys1 != "") ? szKeys1 : null;
            if (null == szKeys1 || szKeys1 == "") 
                return szKeys2;

            // Get input list of keywords
            string[] aKeys1 = szKeys1.Split(new char[] { ';' });
            string[] aKeys2 = szKeys2.Split(new char[] { ';' });
            // Example: 'rock; pop' and 'jazz;rock' trim to rock, pop, jazz, rock, sort to jazz,
            // pop, rock, rock, and flatten to 'jazz; pop; rock'.
            string[] aOut = new string[aKeys1.Length + aKeys2.Length];
            for (int n = 0; n < aKeys1.Length; ++n )
                aOut[n] = aKeys1[n].Trim();
            for (int n = 0; n < aKeys2.Length; ++n )
                aOut[n + aKeys1.Length] = aKeys2[n].Trim();

            // Sort
            Array.Sort(aOut);

            // skip any null as first element (can't imagine why it would really be in position 0)
            int nKeywords;
            // Empty entries, such as those from ';;' or a trailing ';', sort to the front and are
            // skipped here; when every entry is empty, the result is null.
            for (nKeywords = 0; nKeywords < aOut.Length; ++nKeywords)
            {
                if (null != aOut[nKeywords] && aOut[nKeywords].Length > 0)
                    break;
            }
            
            // Flatten to '; ' separated string
            if (nKeywords < aOut.Length)
            {
                System.Text.StringBuilder final = new System.Text.StringBuilder((aOut.Length-nKeywords)*16);
                final.Append(aOut[nKeywords]);
                for (int n = nKeywords+1; n < aOut.Length; ++n)
                {
                    // Sorting makes duplicates adjacent, so comparing each entry with the previous
                    // one drops repeats. The comparison is case-sensitive, so entries that differ
                    // only in case are both kept.
                    if (0 != string.Compare(aOut[n-1], aOut[n], false)
                        && aOut[n].Length > 0)
                        final.AppendFormat("; {0}",aOut[n]);
                }
                return final.ToString();
            }
            return null;
        }

        public void Clear()
        {
            list.Clear();
        }
        /// <summary>
        /// Resets ChangeCount and then counts one change for each item applied, even when the new
        /// value equals the old one.
        /// </summary>
        public SfSummaryInfo GetSummaryInfo(ISfFileSummaryInfo summyIn)
        {
            changeCount=0;
            SfSummaryInfo sumout = new SfSummaryInfo();
            sumout.SetFrom(summyIn);
            foreach(uint fcc in list.Keys)
            {
                MetaItem mItm = (MetaItem)list[fcc];
                if ("" == mItm.Text && !mItm.Force)	// no text and we dont want to force it.
                    continue;
                // Non-forced keywords are merged into the existing list and always counted; forced
                // keywords fall through to the next branch and replace the list.
                if (fcc == fccKeywords && !mItm.Force)
                {
                    changeCount++;
                    sumout[fcc] = MergeKeywords(sumout[fcc], mItm.Text);
                }
                else if (mItm.Force || null == sumout[fcc])
                {
                    // A forced empty text stores null, clearing the field. A non-forced item whose
                    // field already has a value is left alone and not counted.
                    changeCount++;
                    sumout[fcc]=(mItm.Text != "")?mItm.Text:null;
                }
            }
            return sumout;
        }
        /// <summary>
        /// One edit: Text is the value to write, and Force says whether the item may overwrite an
        /// existing value or clear the field.
        /// </summary>
        public class MetaItem
        {
            private bool force=false;
            private string text=null;
            public bool Force
            {
                get { return force; }
                set { force = value; }
            }
            public string Text
            {
                get { return text; }
                set { text = value; }
            }
            public MetaItem()
            {
            }
            public MetaItem(string val, bool forceUpdate)
            {
                force=forceUpdate;
                text=val;
            }
            /// <summary>
            /// Copy constructor used by Clone.
            /// </summary>
            public MetaItem(MetaItem item)
            {
                force=item.Force;
                text=item.Text;
            }
        }
    }

}
