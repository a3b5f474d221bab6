using System;
using System.Collections;
using System.Drawing;
using System.Runtime.InteropServices;

namespace SoundForge
{
	/// <summary>
	/// A range of samples: ccStart and ccLength. A length of -1 means up to the end of the file.
	/// </summary>
	[ComVisible(true)]
	public class SfAudioSelection
	{
		public long ccStart;
		public long ccLength;

		public SfAudioSelection(long ccStartIn, long ccLengthIn)
		{
			ccStart = ccStartIn;
			ccLength = ccLengthIn;
		}
		public SfAudioSelection(SfAudioSelection asel) : this(asel.ccStart, asel.ccLength) {}
		public SfAudioSelection(SfAudioMarker mk) : this(mk.Start, mk.Length) {}

		// the whole file
		public static SfAudioSelection All
		{
			get { return new SfAudioSelection(0, -1); }
		}
	}

	/// <summary>
	/// A marker, or a region when it has a length.
	/// </summary>
	[ComVisible(true)]
	public class SfAudioMarker
	{
		[Flags]
		public enum SetMarkerFlags
		{
			Start = 0x1,
			Length = 0x2,
			Name = 0x4
		}

		public long Start;
		public long Length;
		public string Name;

		public SfAudioMarker(long ccStart, long ccLength, string name)
		{
			Start = ccStart;
			Length = ccLength;
			Name = name;
		}

		public bool IsRegion
		{
			get { return Length > 0; }
		}
	}

	/// <summary>
	/// The markers of a file, in their order.
	/// </summary>
	[ComVisible(true)]
	public class SfAudioMarkerList : IEnumerable
	{
		private ArrayList markers = new ArrayList();

		public void Add(SfAudioMarker mk)
		{
			markers.Add(mk);
		}
		public int Count
		{
			get { return markers.Count; }
		}
		public IEnumerator GetEnumerator()
		{
			return markers.GetEnumerator();
		}
	}

	/// <summary>
	/// A rectangle in screen coordinates.
	/// </summary>
	[ComVisible(true)]
	public struct SfRectangle
	{
		public int left;
		public int top;
		public int right;
		public int bottom;

		// the top-left corner that centres a box of the given size in this rectangle
		public Point Center(int cx, int cy)
		{
			return new Point(left + (right - left - cx) / 2, top + (bottom - top - cy) / 2);
		}
	}

	/// <summary>
	/// What the host's file reader tells of a file without opening it.
	/// </summary>
	[ComVisible(true)]
	public class SfReaderProps
	{
		public bool IsInstrument;
	}

	// Named only in interface signatures.
	[ComVisible(true)] public class SfWaveFormat {}
	[ComVisible(true)] public class SfAudioStatistics {}
	[ComVisible(true)] public class SfAudioCrossfade {}
	[ComVisible(true)] public class SfAudioSampleLoop {}
}
