/*
 * Tool window that picks screen pixels and rectangles for scripts and records input events into
 * the loaded script. Load fills the origin combo from the script's origin actions, keeping
 * pvaOrigins aligned with the combo entries that follow the default one. A left drag on either
 * magnifier runs MouseDown, MouseMove and MouseUp in turn: MouseDown resolves the chosen origin
 * and takes a screen DC, the moves and the release read pixels and write origin-relative
 * coordinates, and MouseUp releases the DC. btnRecord_Click configures and starts a CRecorder,
 * whose Stoped event saves the actions and restores the window.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

using GarteBex.Common;
using GarteBex.Resources;

using GarteBex.Properties;

namespace GarteBex.Player
{
    public partial class FormTool : Form
    {
        /// <summary>
        /// Capture kinds stored in the magnifier Tags by Load. The mouse handlers unbox Tag as int,
        /// so these values replace the string tags set in the designer.
        /// </summary>
        const int CAPTURE_PIXELLT = 2;
        const int CAPTURE_PIXELRB = 3;

        /// <summary>
        /// Taken from the origin list on each press; null for the default entry or when the
        /// OriginFrom window cannot be found.
        /// </summary>
        COriginAction pvoLastOrigin = null;
        /// <summary>
        /// Origin actions in combo order: pvaOrigins[i] belongs to ctlOriginPixel item i + 1, since
        /// item 0 is the default entry.
        /// </summary>
        List<COriginAction> pvaOrigins = new List<COriginAction>();

        /// <summary>
        /// Top-left point read from the X and Y boxes when a right-bottom drag starts; width and
        /// height are measured from it.
        /// </summary>
        int pvlCaptureX = 0, pvlCaptureY = 0;
        /// <summary>
        /// Whole-screen DC held from MouseDown to MouseUp for GetPixel; zero when no capture is
        /// active.
        /// </summary>
        IntPtr pvhScreenDC = IntPtr.Zero;

        /// <summary>
        /// Window state saved before recording minimizes the form, and restored when recording
        /// stops or fails to start.
        /// </summary>
        FormWindowState pvlLastState = FormWindowState.Normal;
        CRecorder pvoRecorder = null;

        public CScript CurrentScript = null;
        /// <summary>
        /// In console mode, recorded actions go to standard output instead of the script file.
        /// </summary>
        public bool IsConsoleMode = false;

        public FormTool()
        {
            InitializeComponent();
        }

        private void FormTool_Load(object sender, EventArgs e)
        {
            System.Windows.Forms.KeysConverter lcConvert = new System.Windows.Forms.KeysConverter();

            picPixelCapLT.Tag = CAPTURE_PIXELLT;
            picPixelCapRB.Tag = CAPTURE_PIXELRB;
            // The Tag holds the hot key as a Keys value for btnRecord_Click to unbox; the text is
            // its readable form from KeysConverter.
            txtHKStopRecord.Tag = GlobalSettings.HK_STOPRECORD;
            txtHKStopRecord.Text = lcConvert.ConvertToString(GlobalSettings.HK_STOPRECORD);

            // Index 0 is the default entry, which MouseDown treats as no origin; origin lookups
            // rely on that offset.
            this.ctlOriginPixel.Items.Clear();
            this.ctlOriginPixel.Items.Add(ResCommon.W_DEFAULT);
            this.ctlOriginPixel.SelectedIndex = 0;

            if (this.CurrentScript != null)
            {
                List<CAction> loActionQueue = this.CurrentScript.ActionQueue;
                CAction loAction;
                for (int ii = 0; ii < loActionQueue.Count; ii++)
                {
                    loAction = loActionQueue[ii];
                    if ((loAction.Type == EnumActionTypes.SetOrigin)
                        || (loAction.Type == EnumActionTypes.OriginFrom))
                    {
                        // Actions are de-duplicated by their formatted text, and each kept one is
                        // added to pvaOrigins and to the combo together so their indexes stay
                        // paired. The cast assumes both action types are COriginAction.
                        if (!(this.ctlOriginPixel.Items.Contains(loAction.ToString())))
                        {
                            this.pvaOrigins.Add((COriginAction)loAction);
                            this.ctlOriginPixel.Items.Add(loAction.ToString());
                        }
                    }
                }
            }

            this.TopMost = true;
        }

        private void FormTool_Activated(object sender, EventArgs e)
        {
            // Activating this form ends a running recording when stop-on-activate was chosen, so
            // switching back to the tool stops capture.
            if ((this.pvoRecorder != null) && (this.pvoRecorder.IsStopByActive))
                this.pvoRecorder.Stop();
        }

        private void FormTool_FormClosed(object sender, FormClosedEventArgs e)
        {
        }

        #region 坐标和颜色
        /// <summary>
        /// Previews the color token under the caret. Example: for text "#FF0000 #00FF00" with the
        /// caret at 10, the forward search finds no separator so the end is 15. The backward search
        /// finds '#' at 8 so the start is 9, giving "00FF00", which is shown as opaque green.
        /// </summary>
        private void txtPixelColors_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                string lsPixelColors = this.txtPixelColors.Text.Trim();
                if (lsPixelColors.Length > 0)
                {
                    string lsPixelColor;

                    //定位光标所在颜色
                    int lpIdx = this.txtPixelColors.SelectionStart;
                    // A caret at the very end is moved onto the last character so both searches
                    // start inside the string.
                    if (lpIdx >= lsPixelColors.Length)
                        lpIdx = lsPixelColors.Length - 1;
                    int lpIdx2 = lsPixelColors.IndexOfAny(new char[] { '#', ' ', '\t', ':' }, lpIdx);
                    if (lpIdx2 < 0) lpIdx2 = lsPixelColors.Length;
                    // The start must come after some separator, so a first token with no leading
                    // '#' or space gives 0 and is not previewed. ':' ends a token but does not
                    // start one.
                    lpIdx = lsPixelColors.LastIndexOfAny(new char[] { '#', ' ', '\t' }, lpIdx) + 1;
                    if ((lpIdx > 0) && (lpIdx < lpIdx2))
                    {
                        lsPixelColor = lsPixelColors.Substring(lpIdx, lpIdx2 - lpIdx);
                        uint llColorValue;
                        if (UInt32.TryParse(lsPixelColor, System.Globalization.NumberStyles.HexNumber, null, out llColorValue))
                        {
                            // The parsed value carries only RGB bits; OR-ing 0xFF000000 sets full
                            // alpha so the preview is opaque.
                            this.labPreviewColor.BackColor = Color.FromArgb((int)llColorValue | unchecked((int)0xff000000));
                        }
                    }
                }
            }
        }
        private void btnSelColor_Click(object sender, EventArgs e)
        {
            string ps = this.txtPixelColors.Text.Trim();
            this.dlgSelColor.Color = this.labPreviewColor.BackColor;
            this.dlgSelColor.FullOpen = true;

            if (this.dlgSelColor.ShowDialog(this) == DialogResult.OK)
            {
                Color c = this.dlgSelColor.Color;

                // The chosen color is appended as another "#RRGGBB" token separated by one space;
                // for example R=255 G=128 B=0 gives "#FF8000".
                if (ps.Length > 0) ps += " ";
                ps += string.Format("#{0:X2}{1:X2}{2:X2}", c.R, c.G, c.B);

                this.txtPixelColors.Text = ps;
                this.labPreviewColor.BackColor = c;
            }
        }

        private void picPixelCapture_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left)
                return;

            PictureBox lpPicBox = (PictureBox)sender;
            // Tag is the int set in Load, telling a point pick (LT) from a size pick (RB).
            int lpFlag = (int)lpPicBox.Tag;

            //Setp 1. 取原点.
            if (this.ctlOriginPixel.SelectedIndex > 0)
                this.pvoLastOrigin = this.pvaOrigins[this.ctlOriginPixel.SelectedIndex - 1];
            else
                this.pvoLastOrigin = null;

            //Step 2. 判断类型.
            if (lpFlag == CAPTURE_PIXELRB)
            {
                // A size pick measures from the point already in the X and Y boxes; text that does
                // not parse leaves the stored value at 0.
                int.TryParse(this.txtPixelX.Text.Trim(), out this.pvlCaptureX);
                int.TryParse(this.txtPixelY.Text.Trim(), out this.pvlCaptureY);
            }

            if (this.pvoLastOrigin != null)
            {
                if (this.pvoLastOrigin.Type == EnumActionTypes.OriginFrom)
                {
                    // TryGetOrigin takes the origin by ref and locates its window. A zero
                    // WinHandle afterwards means no window matched, so the capture is abandoned
                    // before any DC is taken.
                    APIPOINT lpOrigin = CScript.TryGetOrigin(ref this.pvoLastOrigin);
                    if (this.pvoLastOrigin.WinHandle == IntPtr.Zero)
                    {
                        MessageBox.Show(
                            string.Format(ResCommon.ERROR_WINDOW_NOT_FOUND,
                                this.pvoLastOrigin.WinText,
                                this.pvoLastOrigin.WinClassName),
                            ResCommon.W_ERROR,
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Error);
                        this.pvoLastOrigin = null;
                        return;
                    }
                    // The resolved window position is written onto the origin so MouseMove and
                    // MouseUp can subtract it.
                    pvoLastOrigin.X = lpOrigin.X;
                    pvoLastOrigin.Y = lpOrigin.Y;
                }
            }

            //Step3. 等待鼠标取点
            lpPicBox.Cursor = Cursors.Cross;

            //Step 4. 取屏幕DC.
            this.pvhScreenDC = Win32API.GetDC(IntPtr.Zero);
        }
        private void picPixelCapture_MouseMove(object sender, MouseEventArgs e)
        {
            PictureBox lpPicBox = (PictureBox)sender;
            if (e.Button == MouseButtons.Left)
            {
                int lpFlag = (int)lpPicBox.Tag;
                // While the button is held, the picture box keeps receiving moves outside its
                // bounds, so the client point is converted to screen coordinates.
                Point lpPoint = lpPicBox.PointToScreen(e.Location);

                if (lpFlag == CAPTURE_PIXELLT)
                {
                    //像素拾取
                    if (this.pvhScreenDC != IntPtr.Zero)
                    {
                        APICOLOR l_rgb = new APICOLOR();
                        // The pixel is read at the raw screen point, before the origin is
                        // subtracted.
                        l_rgb.Value = Win32API.GetPixel(this.pvhScreenDC, lpPoint.X, lpPoint.Y);
                        this.labPreviewColor.BackColor = l_rgb.ToStandardColor();
                    }

                    if (this.pvoLastOrigin != null)
                    {
                        // Example: screen point (500, 300) with origin (100, 50) is shown as (400,
                        // 250).
                        lpPoint.X -= this.pvoLastOrigin.X;
                        lpPoint.Y -= this.pvoLastOrigin.Y;
                    }

                    this.txtPixelX.Text = lpPoint.X.ToString();
                    this.txtPixelY.Text = lpPoint.Y.ToString();
                }
                else if (lpFlag == CAPTURE_PIXELRB)
                {
                    if (this.pvoLastOrigin != null)
                    {
                        lpPoint.X -= this.pvoLastOrigin.X;
                        lpPoint.Y -= this.pvoLastOrigin.Y;
                    }

                    // Width and height are the origin-relative pointer minus the stored top-left.
                    // With top-left (400, 250), pointer (620, 410) and origin (100, 50), they are
                    // 120 and 110; dragging above or left of the top-left gives negative values.
                    this.txtPixelWidth.Text = (lpPoint.X - this.pvlCaptureX).ToString();
                    this.txtPixelHeight.Text = (lpPoint.Y - this.pvlCaptureY).ToString();
                }
            }
        }
        private void picPixelCapture_MouseUp(object sender, MouseEventArgs e)
        {
            PictureBox lpPicBox = (PictureBox)sender;
            if (e.Button == MouseButtons.Left)
            {
                // A size pick does nothing more on release; its width and height keep the values
                // from the last move.
                int lpFlag = (int)lpPicBox.Tag;
                Point lpPoint = lpPicBox.PointToScreen(e.Location);

                //Step 1. 取象意实际象素值.(未减去原点）
                if (lpFlag == CAPTURE_PIXELLT)
                {
                    string ps_PixelColor;

                    //像素拾取
                    if (this.pvhScreenDC != IntPtr.Zero)
                    {
                        APICOLOR l_rgb = new APICOLOR();
                        l_rgb.Value = Win32API.GetPixel(this.pvhScreenDC, lpPoint.X, lpPoint.Y);
                        this.labPreviewColor.BackColor = l_rgb.ToStandardColor();

                        ps_PixelColor = this.txtPixelColors.Text.Trim();
                        if (ps_PixelColor.Length > 0)
                            ps_PixelColor += " ";
                        // Each release appends one more color, so repeated picks build a
                        // space-separated list.
                        ps_PixelColor += l_rgb.ToString();

                        this.txtPixelColors.Text = ps_PixelColor;
                    }

                    // The window is looked up at the screen point, before the origin is
                    // subtracted.
                    IntPtr lhWinHandle = Win32API.WindowFromPoint(lpPoint);
                    if (lhWinHandle != IntPtr.Zero)
                    {
                        this.txtOriginText.Text = Win32API.GetWindowString(lhWinHandle, EnumWinStringType.Text);
                        this.txtOriginClsName.Text = Win32API.GetWindowString(lhWinHandle, EnumWinStringType.ClassName);
                    }

                    if (this.pvoLastOrigin != null)
                    {
                        lpPoint.X -= this.pvoLastOrigin.X;
                        lpPoint.Y -= this.pvoLastOrigin.Y;
                    }

                    this.txtPixelX.Text = lpPoint.X.ToString();
                    this.txtPixelY.Text = lpPoint.Y.ToString();
                }

                if (this.pvhScreenDC != IntPtr.Zero)
                {
                    // Releases the DC from MouseDown; a press that stops before taking a new one
                    // then reads no pixel.
                    Win32API.ReleaseDC(IntPtr.Zero, this.pvhScreenDC);
                    this.pvhScreenDC = IntPtr.Zero;
                }
            }
        }
        #endregion

        #region 事件记录
        /// <summary>
        /// Runs when the recorder stops. In console mode the actions are joined with "\n" and
        /// printed as one Base64 UTF-8 line after the "[RECORD]" prefix; otherwise they are added
        /// to the script's queue and appended to its file.
        /// </summary>
        private void Recorder_Stoped(CRecorder poRecordr)
        {
            //保存事件
            if (this.IsConsoleMode)
            {
                string ls_Code = "";
                foreach (CAction loIt in poRecordr.RecordedActions)
                {
                    string ls = CScript.GetActionText(loIt);
                    ls_Code += ls + "\n";
                    System.Diagnostics.Debug.WriteLine("[RECORD]" + ls);
                }
                Console.WriteLine("[RECORD]" + Convert.ToBase64String(Encoding.UTF8.GetBytes(ls_Code)));
            }
            else if (this.CurrentScript != null)
            {
                // The in-memory queue is extended before the file is written, so it holds the new
                // actions even if the write fails.
                this.CurrentScript.ActionQueue.AddRange(poRecordr.RecordedActions);

                try
                {
                    // The second argument, true, opens the file for appending; UTF-8 encoding and
                    // a 40960-byte buffer are passed explicitly.
                    using (System.IO.StreamWriter loFile = new System.IO.StreamWriter(
                        this.CurrentScript.FileName, true, Encoding.UTF8, 40960))
                    {
                        loFile.NewLine = "\r\n"; //必须设定回车符
                        foreach (CAction loItem in poRecordr.RecordedActions)
                        {
                            string ls = CScript.GetActionText(loItem);
                            loFile.WriteLine(ls);
                        }
                    }
                }
                catch (System.IO.IOException loError)
                {
                    // Only IO errors are caught here; the message combines the runtime error text
                    // with the exception type name and message.
                    string ls_Msg = string.Format(ResScript.ERROR_RUNTIME,
                        loError.GetType().Name, loError.Message);
                    
                    if (this.IsConsoleMode)
                    {
                        Console.Error.WriteLine(ls_Msg);
                    }
                    else
                    {
                        MessageBox.Show(ls_Msg, ResScript.W_IOERROR,
                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
            }

            //恢复窗体
            this.WindowState = pvlLastState;
        }

        private void txtHKStopRecord_KeyDown(object sender, KeyEventArgs e)
        {
            // The pressed key with its modifiers becomes the stop hot key.
            this.txtHKStopRecord.Tag = e.KeyData;
            this.txtHKStopRecord.Text = new System.Windows.Forms.KeysConverter().ConvertToString(e.KeyData);
        }

        private void btnRecord_Click(object sender, EventArgs e)
        {
            // The Tag holds the saved hot key from Load or the last key pressed in the box.
            System.Windows.Forms.Keys loHotKeyForStop = 
                (System.Windows.Forms.Keys)this.txtHKStopRecord.Tag;

            //停止先前的录制
            if (this.pvoRecorder != null)
                this.pvoRecorder.Stop();

            this.pvoRecorder = new CRecorder();
            
            //设置停止录制热键
            if (this.chkStopByHotKey.Checked)
            {
                if (this.txtHKStopRecord.Tag != null)
                {
                    this.pvoRecorder.HotKeyForStop = loHotKeyForStop;
                    // A changed hot key is written to the global settings so the next Load shows
                    // it.
                    if (loHotKeyForStop != GlobalSettings.HK_STOPRECORD)
                    {
                        GlobalSettings.HK_STOPRECORD = loHotKeyForStop;
                        GlobalSettings.Save();
                    }
                }
                else
                {
                    MessageBox.Show("Please set a hot key for stopping event recorder!",
                        ResCommon.W_ERROR, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                pvoRecorder.IsStopByHotKey = true;
            }
            else
            {
                this.pvoRecorder.IsStopByHotKey = false;
            }
            //设置前端窗中检测
            this.pvoRecorder.IsStopByActive = this.chkStopByActive.Checked;

            //设置鼠标重捕
            if (this.chkCatchMouseMove.Checked)
            {
                int ll_interval;
                // A non-numeric interval parses as 0, which is passed to the recorder unchanged.
                Int32.TryParse(this.txtIntervalForMove.Text, out ll_interval);
                this.pvoRecorder.CatchMouseMoveInterval = ll_interval;

                //用于还原鼠标事件
                this.pvoRecorder.MouseEventFlags = MOUSEEVENTF.EVENT_ALL;
            }
            else
            {
                //用于还原鼠标事件
                this.pvoRecorder.MouseEventFlags = MOUSEEVENTF.EVENT_NOMOVE;
            }
            //用于还原鼠标事件
            this.pvoRecorder.IsRecordDelay = this.chkRecordDelay.Checked;

            // Recorder_Stoped saves the actions and restores the window when this recording ends.
            this.pvoRecorder.Stoped += 
                new RecorderStopedHandler(Recorder_Stoped);

            //开始录制
            pvlLastState = this.WindowState;
            this.WindowState = FormWindowState.Minimized;
            // The form is minimized and the UI thread then blocks for 2000 ms before recording
            // begins.
            System.Threading.Thread.Sleep(2000);
            // If Start returns false, the saved window state is restored here; on success it is
            // restored in Recorder_Stoped.
            if (!this.pvoRecorder.Start())
            {
                this.WindowState = pvlLastState;
            }
        }
        #endregion
    }
}
