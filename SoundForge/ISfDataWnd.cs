using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace SoundForge
{
	/// <summary>
	/// Summary description for ISfDataWnd.
	/// </summary>
	[Guid("00000011-1008-11d9-9669-00C04F68BE44")]
	[InterfaceType(ComInterfaceType.InterfaceIsDual)]
	[ComVisible(true)]
	public interface ISfDataWnd
	{
		/// <summary>
		/// Positions such as Cursor and ViewStart are sample counts, not seconds.
		/// </summary>
		string Title { get; set; }

		// the ISfFileHost interface for the file contained in this data window
		ISfFileHost File { get; }
		bool Active { get; set; }

		/// <summary>
		/// DispIds 10 and 11 pin these two members for late-bound script callers.
		/// </summary>
		[DispId(10)]
		SfAudioSelection EditRegion { get;}
		[DispId(11)]
		SfAudioSelection Selection { get; set;}

		/// <summary>
		/// Setting Cursor moves the edit point without changing the view; SetCursorAndScroll does
		/// both.
		/// </summary>
		long Cursor { get; set; }
		long SelectionLength { get; set; }
		// where the user just dropped a marker
		long MarkerDropPosition { get;}

		// this attaches an arbitrary object to the data window
		object Tag { get; set;}

		// check extent parameters
		long ViewStart {get;}
		long ViewLength {get;}
		// the client region's size in pixels
		int ViewPixels {get;}

		// get the bounding box of this window
		SfRectangle WindowRect {get;}

		// the Win32 window handle
		IWin32Window Win32Window {get;}

		// forwards a key to the data window
		void ForwardKey(System.Windows.Forms.Keys eKey);

		// the DataWndScrollTo flags refer to which part of the view the position is displayed within
		void ScrollViewTo(		long ccPos,
								DataWndScrollTo eTo);
		/// <summary>
		/// eTo chooses where in the view ccPos lands; NoMove leaves the view where it is.
		/// </summary>
		void SetCursorAndScroll(	long ccPos,
									DataWndScrollTo eTo);

		/// <summary>
		/// Selection runs from ccCursor for ccLength samples; a length of zero leaves just a
		/// cursor.
		/// </summary>
		void SetSelectionAndScroll(long ccCursor,
								long ccLength,
								DataWndScrollTo eTo);

		/// <summary>
		/// Zoom applies to the whole view; ZoomToShow fits the given range into ViewPixels.
		/// </summary>
		double Zoom{get; set;}
		void ZoomToShow(long ccStart, long ccLength);
		void RedrawWindow(bool fInvalidate);
		ISfPositionFormatter Formatter{get;}
	}
}
