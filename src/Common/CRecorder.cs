using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;

namespace GarteBex.Common
{
    /// <summary>
    /// 事件录制：通过全局低级鼠标和键盘钩子记录动作
    /// </summary>
    public class CRecorder
    {
        public Keys HotKeyForStop = Keys.None;
        public bool IsStopByHotKey = false;
        public bool IsStopByActive = false;
        /// <summary>
        /// 鼠标移动的最小记录间隔（毫秒）
        /// </summary>
        public int CatchMouseMoveInterval = 0;
        /// <summary>
        /// 要记录的鼠标事件，不含 MOVE 时不记录移动
        /// </summary>
        public MOUSEEVENTF MouseEventFlags = MOUSEEVENTF.EVENT_NOMOVE;
        public bool IsRecordDelay = false;
        public List<CAction> RecordedActions = new List<CAction>();
        /// <summary>
        /// Raised once when a recording stops.
        /// </summary>
        public event RecorderStopedHandler Stoped;

        readonly object pvoLock = new object();
        bool pvbRecording = false;
        IntPtr pvhMouseHook = IntPtr.Zero, pvhKeyHook = IntPtr.Zero;
        // The hook procedures are kept in fields so that the collector leaves them to the hooks.
        Win32API.HookProc pvoMouseProc, pvoKeyProc;
        int pvlLastTick, pvlLastMoveTick;
        Keys pvlModifiers = Keys.None;
        SynchronizationContext pvoContext;
        int pvlThreadId;

        /// <summary>
        /// Sets the global hooks; false when they can't be set.
        /// </summary>
        public bool Start()
        {
            pvoContext = SynchronizationContext.Current;
            pvlThreadId = Thread.CurrentThread.ManagedThreadId;
            pvlLastTick = pvlLastMoveTick = Environment.TickCount;
            pvoMouseProc = MouseProc;
            pvoKeyProc = KeyProc;
            IntPtr lhModule = Win32API.GetModuleHandle(null);
            pvbRecording = true;
            pvhMouseHook = Win32API.SetWindowsHookEx(Win32API.WH_MOUSE_LL, pvoMouseProc, lhModule, 0);
            pvhKeyHook = Win32API.SetWindowsHookEx(Win32API.WH_KEYBOARD_LL, pvoKeyProc, lhModule, 0);
            if (pvhMouseHook == IntPtr.Zero || pvhKeyHook == IntPtr.Zero)
            {
                pvbRecording = false;
                Unhook();
                return false;
            }
            return true;
        }

        /// <summary>
        /// Removes the hooks and raises Stoped, only while recording.
        /// </summary>
        public void Stop()
        {
            lock (pvoLock)
            {
                if (!pvbRecording) return;
                pvbRecording = false;
            }
            Unhook();
            if (Stoped == null) return;
            // Windows calls the hooks on the thread that set them; a hook called on another thread
            // hands Stoped to the starting thread.
            if (pvoContext != null && Thread.CurrentThread.ManagedThreadId != pvlThreadId)
                pvoContext.Post(o => Stoped(this), null);
            else
                Stoped(this);
        }

        void Unhook()
        {
            if (pvhMouseHook != IntPtr.Zero) Win32API.UnhookWindowsHookEx(pvhMouseHook);
            if (pvhKeyHook != IntPtr.Zero) Win32API.UnhookWindowsHookEx(pvhKeyHook);
            pvhMouseHook = pvhKeyHook = IntPtr.Zero;
        }

        void Record(CAction action)
        {
            lock (pvoLock)
            {
                if (!pvbRecording) return;
                int llNow = Environment.TickCount;
                if (IsRecordDelay && llNow - pvlLastTick > 0)
                {
                    CAction loDelay = new CAction(EnumActionCategories.Control, EnumActionTypes.Delay);
                    loDelay.Params = new object[] { llNow - pvlLastTick };
                    RecordedActions.Add(loDelay);
                }
                pvlLastTick = llNow;
                RecordedActions.Add(action);
            }
        }

        IntPtr MouseProc(int nCode, IntPtr wParam, IntPtr lParam)
        {
            if (nCode >= 0)
            {
                APIMSLLHOOKSTRUCT lData = (APIMSLLHOOKSTRUCT)Marshal.PtrToStructure(lParam, typeof(APIMSLLHOOKSTRUCT));
                CMouseAction loAction = new CMouseAction();
                loAction.Type = EnumActionTypes.MouseDown;
                switch ((EnumWin32Messages)wParam.ToInt32())
                {
                    case EnumWin32Messages.WM_MOUSEMOVE:
                        loAction.Type = EnumActionTypes.MouseMove;
                        loAction.Flag = MOUSEEVENTF.MOVE;
                        break;
                    case EnumWin32Messages.WM_LBUTTONDOWN:
                        loAction.Button = MouseButtons.Left;
                        loAction.Flag = MOUSEEVENTF.LEFTDOWN;
                        break;
                    case EnumWin32Messages.WM_LBUTTONUP:
                        loAction.Button = MouseButtons.Left;
                        loAction.Flag = MOUSEEVENTF.LEFTUP;
                        break;
                    case EnumWin32Messages.WM_RBUTTONDOWN:
                        loAction.Button = MouseButtons.Right;
                        loAction.Flag = MOUSEEVENTF.RIGHTDOWN;
                        break;
                    case EnumWin32Messages.WM_RBUTTONUP:
                        loAction.Button = MouseButtons.Right;
                        loAction.Flag = MOUSEEVENTF.RIGHTUP;
                        break;
                    case EnumWin32Messages.WM_MBUTTONDOWN:
                        loAction.Button = MouseButtons.Middle;
                        loAction.Flag = MOUSEEVENTF.MIDDLEDOWN;
                        break;
                    case EnumWin32Messages.WM_MBUTTONUP:
                        loAction.Button = MouseButtons.Middle;
                        loAction.Flag = MOUSEEVENTF.MIDDLEUP;
                        break;
                    case EnumWin32Messages.WM_MOUSEWHEEL:
                        loAction.Type = EnumActionTypes.MouseWheel;
                        loAction.Flag = MOUSEEVENTF.WHEEL;
                        loAction.Delta = lData.mouseData >> 16;
                        break;
                }
                if ((loAction.Flag & (MOUSEEVENTF.LEFTUP | MOUSEEVENTF.RIGHTUP | MOUSEEVENTF.MIDDLEUP)) != 0)
                    loAction.Type = EnumActionTypes.MouseUp;
                bool lbRecord = (MouseEventFlags & loAction.Flag) != 0;
                if (lbRecord && loAction.Flag == MOUSEEVENTF.MOVE)
                {
                    int llNow = Environment.TickCount;
                    lbRecord = llNow - pvlLastMoveTick >= CatchMouseMoveInterval;
                    if (lbRecord) pvlLastMoveTick = llNow;
                }
                if (lbRecord)
                {
                    loAction.Position = new Point(lData.pt.X, lData.pt.Y);
                    loAction.IsSetPos = true;
                    Record(loAction);
                }
            }
            return Win32API.CallNextHookEx(pvhMouseHook, nCode, wParam, lParam);
        }

        IntPtr KeyProc(int nCode, IntPtr wParam, IntPtr lParam)
        {
            if (nCode >= 0)
            {
                APIKBDLLHOOKSTRUCT lData = (APIKBDLLHOOKSTRUCT)Marshal.PtrToStructure(lParam, typeof(APIKBDLLHOOKSTRUCT));
                EnumWin32Messages lMsg = (EnumWin32Messages)wParam.ToInt32();
                bool lbDown = lMsg == EnumWin32Messages.WM_KEYDOWN || lMsg == EnumWin32Messages.WM_SYSKEYDOWN;
                Keys lKey = (Keys)lData.vkCode;
                // The hook sees every key, so the modifiers held are followed here.
                Keys lModifier = Keys.None;
                if (lKey == Keys.ShiftKey || lKey == Keys.LShiftKey || lKey == Keys.RShiftKey) lModifier = Keys.Shift;
                if (lKey == Keys.ControlKey || lKey == Keys.LControlKey || lKey == Keys.RControlKey) lModifier = Keys.Control;
                if (lKey == Keys.Menu || lKey == Keys.LMenu || lKey == Keys.RMenu) lModifier = Keys.Alt;
                pvlModifiers = lbDown ? pvlModifiers | lModifier : pvlModifiers & ~lModifier;

                if (IsStopByHotKey && lbDown && (lKey | pvlModifiers) == HotKeyForStop)
                {
                    Stop();
                }
                else
                {
                    CKeyAction loAction = new CKeyAction();
                    loAction.KeyCode = lKey;
                    if (!lbDown)
                    {
                        loAction.Type = EnumActionTypes.KeyUp;
                        loAction.Flag = KEYEVENTF.KEYUP;
                    }
                    Record(loAction);
                }
            }
            return Win32API.CallNextHookEx(pvhKeyHook, nCode, wParam, lParam);
        }
    }
}
