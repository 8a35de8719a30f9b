/*
 * Declares the enums and delegate types shared across the namespace: capture engines and snapshot
 * kinds, Win32-style edit, menu, object-state and key-event flag values, window string kinds, and
 * callbacks for window enumeration, key and mouse actions, and stopped scripts or recorders. The
 * flag enums are meant to be combined bitwise, so their numeric values matter.
 */
using System;
using System.Windows.Forms;
using GarteBex;
using GarteBex.Common;

//Purpose:		Definitions of Windows API

namespace GarteBex 
{
	#region module's enums

	/// <summary>
	/// GDI is 0 and the later members implicitly take 1 and 2, so inserting a member in the middle
	/// shifts any stored or compared value.
	/// </summary>
	public enum EnumCaptureEngines
	{
		GDI = 0,
		Direct3D,
		DirectDraw
	}
	
	/// <summary>
	/// ES_STYLEMASK covers the low 16 bits, so masking with it keeps every style flag; ES_LEFT is 0
	/// and can only be recognised by the absence of ES_CENTER and ES_RIGHT.
	/// </summary>
	public enum EnumEditStyles : uint
	{
		//Edit Control Styles
		ES_STYLEMASK = (uint)0xFFFF,
        ES_LEFT = 0,
		ES_CENTER = 1,
		ES_RIGHT = 2,
		ES_MULTILINE = 4,
		ES_UPPERCASE = 8,
		ES_LOWERCASE = 16,
		ES_PASSWORD = 32,
		ES_AUTOVSCROLL = 64,
		ES_AUTOHSCROLL = 128,
		ES_NOHIDESEL = 256,
		ES_OEMCONVERT = 1024,
		ES_READONLY = 2048,
		ES_WANTRETURN = 4096,
		ES_NUMBER = 8192
	}

	/// <summary>
	/// Several members share a value (MF_CHANGE, MF_HILITE and MF_END are all 128), so turning a
	/// value back into a name is ambiguous.
	/// </summary>
	public enum EnumMenuFlags : int
	{
		// Menu flags for Add/Check/EnableMenuItem()
		MF_INSERT			= 0,
		MF_CHANGE			= 128,
		MF_APPEND			= 256,
		MF_DELETE			= 512,
		MF_REMOVE			= 4096,
		MF_BYCOMMAND		= 0,
		MF_BYPOSITION		= 1024,
		MF_SEPARATOR		= 2048,
		MF_ENABLED			= 0,
		MF_GRAYED			= 1,
		MF_DISABLED			= 2,
		MF_UNCHECKED		= 0,
		MF_CHECKED			= 8,
		MF_USECHECKBITMAPS	= 512,
		MF_STRING			= 0,
		MF_BITMAP			= 4,
		MF_OWNERDRAW		= 256,
		MF_POPUP			= 16,
		MF_MENUBARBREAK		= 32,
		MF_MENUBREAK		= 64,
		MF_UNHILITE			= 0,
		MF_HILITE			= 128,
		MF_DEFAULT			= 4096,
		MF_SYSMENU			= 8192,
		MF_HELP				= 16384,
		MF_RIGHTJUSTIFY		= 16384,
		MF_MOUSESELECT		= 32768,
		MF_END				= 128
	}

	/// <summary>
	/// Declared as uint because Minimize uses the top bit, 0x80000000, which does not fit in a
	/// signed int.
	/// </summary>
	public enum EnumObjectStates : uint
	{
		None				= 0,
		Unavailable			= 0x00000001,  /* Disabled			*/
		Selected			= 0x00000002,
		Focused				= 0x00000004,
		Pressed				= 0x00000008,
		Checked				= 0x00000010,
		Mixed				= 0x00000020,  /* 3-state checkbox or toolbar button */
		Readonly			= 0x00000040,
		Hottracked			= 0x00000080,
		Default				= 0x00000100,  /* E.g. the default pushbutton       */
		Expanded			= 0x00000200,
		Collapsed			= 0x00000400,
		Busy				= 0x00000800,
		Floating			= 0x00001000,  /* Floating palette/toolbar          */
		Marqueed			= 0x00002000,
		Animated			= 0x00004000,
		Invisible			= 0x00008000,
		Offscreen			= 0x00010000,  /* Fully outside the window          */
		Sizeable			= 0x00020000,
		Moveable			= 0x00040000,
		Selfvoicing			= 0x00080000,
		Focusable			= 0x00100000,
		Selectable			= 0x00200000,
		Linked				= 0x00400000,
		Traversed			= 0x00800000,
		Multiselectable		= 0x01000000,  /* Supports multiple selection       */
		Extselectable		= 0x02000000,  /* Supports extended selection       */
		Alert_low			= 0x04000000,  /* This information is of low priority */
		Alert_medium		= 0x08000000,  /* This information is of medium priority */
		Alert_high			= 0x10000000,  /* This information is of high priority */
		Protected			= 0x20000000,
		Maximize			= 0x40000000,
		Minimize			= 0x80000000,
		/// <summary>
		/// 0x3FFFFFFF spans Unavailable through Protected, so masking with Valid drops Maximize and
		/// Minimize.
		/// </summary>
		Valid				= 0x3FFFFFFF
	}

	public enum EnumSnapshotTypes
	{
		None = 0,
		FullScreen = 1,
		TopWindow = 2,
		Control = 3,
		Area = 4,
		AroundControl = 5,
		AroundCursor = 6
	}

	public enum EnumWinStringType
	{
		Text = 0,
		ClassName,
		RealClassName
	}

	#endregion

	#region module's delegates and events

	/// <summary>
	/// Returning false from the callback stops a Win32 window enumeration early.
	/// </summary>
	public delegate bool EnumWindowCallBack(IntPtr hWnd, IntPtr lParam);
    public delegate void WSKeyEventHandler(object oSender, CKeyAction oArgs);
    public delegate void WSMouseEventHandler(object oSender, CMouseAction oArgs);
	public delegate void ScriptStopedHandler(CScript oScript);//Script play has been stoped
	public delegate void RecorderStopedHandler(CRecorder oRecoder);//Script recording has been stoped

	#endregion

    #region classes in used

	/// <summary>
	/// KEYDOWN is 0, so a press is just the absence of KEYUP; releasing an extended key is
	/// EXTENDEDKEY | KEYUP, which is 3.
	/// </summary>
	[Flags]
	public enum KEYEVENTF  : int
	{
		KEYDOWN     = 0X0000,
		EXTENDEDKEY = 0X0001,
		KEYUP       = 0X0002
	}
	#endregion
}
