/*
 * Holds a file's text metadata as a map from packed four-character codes to strings. Fcc turns
 * each code into the uint key, and both the indexer and the named properties go through that key.
 * Storing null deletes an entry, so Count and enumeration see only codes that have text. SetFrom
 * merges another instance into this one by walking its codes.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;
using System.Text;

namespace SoundForge
{
	/// <summary>
	/// A file's summary items, keyed by four-character code ('INAM' is the title).
	/// </summary>
	[ComVisible(true)]
	public class SfSummaryInfo : ISfFileSummaryInfo
	{
		/// <summary>
		/// Sorted by the uint key, so codes enumerate in order of packed value, where the fourth
		/// character weighs most: INAM ('M') comes ahead of IART ('T').
		/// </summary>
		private SortedList items = new SortedList();

		// 'IART' packed low byte first, as a RIFF chunk id reads
		public static uint Fcc(string code)
		{
			// Needs at least four ASCII bytes, or BitConverter throws; characters past the fourth
			// are ignored.
			return BitConverter.ToUInt32(Encoding.ASCII.GetBytes(code), 0);
		}

		public string this[uint fcc]
		{
			// A code with no entry reads as null.
			get { return (string)items[fcc]; }
			set
			{
				if (null == value)
					items.Remove(fcc);
				else
					items[fcc] = value;
			}
		}

		public int Count
		{
			get { return items.Count; }
		}

		public void SetFrom(ISfFileSummaryInfo source)
		{
			// Entries that source lacks are kept; only the codes source holds are overwritten.
			if (null == source)
				return;
			foreach (uint fcc in source)
				this[fcc] = source[fcc];
		}

		// the codes held
		public IEnumerator GetEnumerator()
		{
			return items.Keys.GetEnumerator();
		}

		public IEnumVARIANT _NewEnum
		{
			get { throw new NotImplementedException(); }
		}

		public string Artist { get { return this[Fcc("IART")]; } set { this[Fcc("IART")] = value; } }
		public string Album { get { return this[Fcc("ISRC")]; } set { this[Fcc("ISRC")] = value; } }
		public string TrackNo { get { return this[Fcc("TRCK")]; } set { this[Fcc("TRCK")] = value; } }
		public string Title { get { return this[Fcc("INAM")]; } set { this[Fcc("INAM")] = value; } }
		public string Genre { get { return this[Fcc("IGNR")]; } set { this[Fcc("IGNR")] = value; } }
		public string Subject { get { return this[Fcc("ISBJ")]; } set { this[Fcc("ISBJ")] = value; } }
		public string Engineer { get { return this[Fcc("IENG")]; } set { this[Fcc("IENG")] = value; } }
		public string Copyright { get { return this[Fcc("ICOP")]; } set { this[Fcc("ICOP")] = value; } }
		public string CreationDate { get { return this[Fcc("ICRD")]; } set { this[Fcc("ICRD")] = value; } }
		public string Comments { get { return this[Fcc("ICMT")]; } set { this[Fcc("ICMT")] = value; } }
		public string Keywords { get { return this[Fcc("IKEY")]; } set { this[Fcc("IKEY")] = value; } }
		public string Location { get { return this[Fcc("LOCA")]; } set { this[Fcc("LOCA")] = value; } }
		public string WebPage { get { return this[Fcc("TURL")]; } set { this[Fcc("TURL")] = value; } }
	}
}
