// Left out of the build (see README): nothing calls CElement, and it needs MSAA (Accessibility),
// element, object-id, window-long and ancestor enums and more Windows calls to compile.
using System;
using System.Drawing;
using Accessibility;

namespace GarteBex
{
	public class CElement : ICloneable
	{
		public const int CHILDID_SELF = 0;

		private IAccessible	pvoIAcc = null;

		// Basic information, directly getting from hWnd or hWnd by acczblity api
		public IntPtr Handle = IntPtr.Zero;
		public IntPtr RootHandle = IntPtr.Zero;
		public int ControlID = 0;
		public int ChildID = CHILDID_SELF;
		
		public string Text = null;
		public string Value = null;
		public string ClassName = null;
		public Rectangle Rect = System.Drawing.Rectangle.Empty;		 //  Screen coordinate
		public Rectangle RootRect = System.Drawing.Rectangle.Empty;
		public Rectangle MaxRect = System.Drawing.Rectangle.Empty;

		// Statetype, ObjectState 
		public EnumElementTypes	Type = EnumElementTypes.Unknown;
		public EnumWindowStyles Style = EnumWindowStyles.Unknown;
		public EnumObjectStates	Status = EnumObjectStates.None;
		public bool	IsTopWindow = false;
		public int	ProcessId = 0;
		public string ProcessName = null;
		public string RootText = null;
		public string RootClassName = null;

        public CElement() {
        }

		public CElement( IntPtr hWnd, EnumObjectIDs lObjectID, int lChildID, EnumActionTypes eEvent )
		{
			object vChild;
			// A zero result is treated here as failure, so the accessible object is dropped and
			// FillFields falls back to window data.
			int hr = Win32API.AccessibleObjectFromEvent( hWnd, (int)lObjectID, lChildID, out pvoIAcc, out vChild );
			if( 0 == hr ) pvoIAcc = null;
			FillFields( pvoIAcc, vChild );
		}

		public CElement( Point oPoint )
		{
			object vChild;
			//  oPoint is absolute
			int hr = Win32API.AccessibleObjectFromPoint( oPoint, out pvoIAcc, out vChild );
			if( 0 == hr ) pvoIAcc = null;

            // Set before FillFields because every window query there reads Handle; the event
            // constructor never sets it, so those queries run on IntPtr.Zero.
            Handle = Win32API.WindowFromPoint( oPoint );

			FillFields( pvoIAcc, vChild );
		}

		private bool FillFields( IAccessible pIAcc, object vChild )
		{
			bool bRet = false;	// Not Iaccersible element

			APIRECT rectTmp;		
			string sTmp;

            int X = 0;
            int Y = 0;
            int cx = 0;
            int cy = 0;

			// With vChild null the IAccessible branch is skipped even when an object was found.
			if( vChild != null ) ChildID = (int)vChild;

			ControlID = (int)Win32API.GetWindowLong( Handle, (int)EnumWindowLongParams.GWL_ID );
			Win32API.GetWindowThreadProcessId( Handle, ref ProcessId );
			Style = (EnumWindowStyles)(UInt32)Win32API.GetWindowLong( Handle, (int)EnumWindowLongParams.GWL_STYLE );

			// Get Root WinHandler
			RootHandle = Win32API.GetAncestor( Handle, (uint)EnumGetAncestorFlags.GA_ROOT );
			if( RootHandle != IntPtr.Zero ) {
				if( Win32API.GetWindowRect( RootHandle, out rectTmp ) )
					RootRect = Rectangle.FromLTRB( rectTmp.Left, rectTmp.Top, rectTmp.Right, rectTmp.Bottom );
			}
			// No root ancestor also counts as a top window.
			IsTopWindow = ( RootHandle == IntPtr.Zero || (IntPtr)Handle == RootHandle );
			// Type is still Unknown on both constructor paths here, so this promotion only applies
			// to a type set earlier.
			if( IsTopWindow && Type == EnumElementTypes.Window ) Type = EnumElementTypes.TopWindow;
			ClassName = Win32API.GetWindowString( Handle, EnumWinStringType.RealClassName );

            // Try get IAccessible object
			if( null != pvoIAcc && null != vChild ) {
				object vTmp = pvoIAcc.get_accRole( vChild );
				if( vTmp != null ) Type = (EnumElementTypes)vTmp;
				
				vTmp = pvoIAcc.get_accState( vChild );
				// The state arrives boxed as int and is cast through UInt32 so high flag bits keep
				// their meaning.
				if( vTmp != null ) Status = (EnumObjectStates)(UInt32)(int)vTmp;
				
				// accLocation returns left, top, width and height in screen coordinates, unlike
				// GetWindowRect's right and bottom.
				pvoIAcc.accLocation( out X, out Y, out cx, out cy, vChild );
				Rect = new Rectangle( X, Y, cx, cy );
				
				// The name can throw even when role and state succeed, and a failure leaves Text
				// unset.
				try {
					sTmp = pvoIAcc.get_accName( vChild );
					if( sTmp != null ) Text = sTmp;
				} catch( Exception ) { }
			} else {
				if( Win32API.GetWindowRect( Handle, out rectTmp ) ) {
					Rect = Rectangle.FromLTRB( rectTmp.Left, rectTmp.Top, rectTmp.Right, rectTmp.Bottom );
				}

				Text = Win32API.GetWindowString( Handle, EnumWinStringType.Text );
				Type = GetElementType( this );
			}

			// Always returns false; nothing sets bRet.
			return bRet;
		}

		public object Clone()
		{
			// A shallow copy, so the clone shares the same IAccessible object.
			return( this.MemberwiseClone() );
		}

		public override string ToString()
		{
			string sRet = "";

			if( IntPtr.Zero != Handle ) {
				if( null != ClassName && 0 < ClassName.Length ) sRet = ClassName + "::";
				if( null == Text || 1 > Text.Length ) sRet += "<NoTitle>"; else sRet += Text;
			}

			return( sRet );
		}

		/// <summary>
		/// Only top windows are reclassified, by lower-cased class name prefix; any other element
		/// keeps its current Type.
		/// </summary>
		public static EnumElementTypes GetElementType( CElement oElement )
		{
			EnumElementTypes eRet = oElement.Type;
			string	sCN = oElement.ClassName;

			if( null == sCN || 1 > sCN.Length ) return( eRet );	// Need not over write
			sCN = sCN.ToLower();

			if( oElement.IsTopWindow ) {
                if( sCN.StartsWith( "tooltips" )|| sCN.StartsWith( "vstip" )||
                    sCN.StartsWith( "cicerouiwndframe")) {
					eRet =  EnumElementTypes.ToolTip;    // Workaround.. just disable a tooltip role..
				} else if( sCN.StartsWith( "sysshadow" ) ) {
					eRet =  EnumElementTypes.Shadow;
				} else if( sCN.StartsWith( "#32768" ) ) {
					eRet =  EnumElementTypes.MenuWindow;
				} else if( sCN.Equals( "#32771" ) || sCN.Equals( "combolbox" ) ) {
					eRet = EnumElementTypes.ListWindow;
				} else if( 0 <= sCN.IndexOf( "balloon" ) )
					eRet = EnumElementTypes.HelpBallon;
			}

			return( eRet );
		}
    }
}
