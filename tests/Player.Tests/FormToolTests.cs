using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using GarteBex;
using GarteBex.Common;
using GarteBex.Player;
using GarteBex.Properties;
using Xunit;

namespace Player.Tests
{
    /// <summary>
    /// The tool window, driven by xdotool under an X display with a window manager and the
    /// Windows API stand-in (stubs/run).
    /// </summary>
    public class FormToolTests : IDisposable
    {
        readonly List<IDisposable> pvaOwned = new List<IDisposable>();
        readonly string pvsDir = Path.Combine(Path.GetTempPath(), "gbgui-" + Guid.NewGuid().ToString("N"));

        public FormToolTests()
        {
            Directory.CreateDirectory(pvsDir);
            GlobalSettings.FileName = Path.Combine(pvsDir, "Player.settings");
            GlobalSettings.Load();
            Run("xsetroot", "-solid #336699").WaitForExit();
        }

        public void Dispose()
        {
            foreach (IDisposable lo in pvaOwned)
            {
                Process loProcess = lo as Process;
                if (loProcess != null && !loProcess.HasExited) loProcess.Kill();
                lo.Dispose();
            }
            Application.DoEvents();
        }

        internal static Process Run(string file, string args)
        {
            return Process.Start(new ProcessStartInfo(file, args) { UseShellExecute = false });
        }

        internal static void Pump(Func<bool> until, int timeout = 10000)
        {
            Stopwatch lo = Stopwatch.StartNew();
            while (!until() && lo.ElapsedMilliseconds < timeout)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }

        /// <summary>Runs xdotool, keeping the windows going until it ends and its input is handled.</summary>
        internal static void Xdo(string args)
        {
            using (Process lo = Run("xdotool", args)) Pump(() => lo.HasExited, 30000);
            Pump(() => false, 300);
        }

        /// <summary>Waits on another thread for a top-level window, then runs xdotool on it (%w).</summary>
        internal static Task XdoWhenShown(string title, string args)
        {
            return Task.Run(() =>
            {
                IntPtr lh = IntPtr.Zero;
                for (int ii = 0; ii < 200 && lh == IntPtr.Zero; ii++, Thread.Sleep(50)) lh = Win32API.FindWindow(null, title);
                Assert.NotEqual(IntPtr.Zero, lh);
                using (Process lo = Run("xdotool", args.Replace("%w", lh.ToInt64().ToString()))) lo.WaitForExit();
            });
        }

        static T Get<T>(object form, string name)
        {
            return (T)form.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
        }

        static string At(Control control, int x = -1, int y = -1)
        {
            Point lp = control.PointToScreen(new Point(x < 0 ? control.Width / 2 : x, y < 0 ? control.Height / 2 : y));
            return lp.X + " " + lp.Y;
        }

        static void Drag(Control from, int x, int y)
        {
            Xdo(string.Format("mousemove {0} mousedown 1 sleep 0.3 mousemove {1} {2} sleep 0.3 mousemove {1} {2} mouseup 1", At(from), x, y));
        }

        /// <summary>Opens FormTool as Program does.</summary>
        FormTool Open(string scriptFile = null)
        {
            SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
            Xdo("mousemove 1000 10");
            FormTool lo = new FormTool { StartPosition = FormStartPosition.Manual, Location = new Point(10, 10) };
            if (scriptFile != null) lo.CurrentScript = new CScript(scriptFile);
            pvaOwned.Add(lo);
            lo.Show();
            Pump(() => false, 1500);
            return lo;
        }

        string Script(params string[] lines)
        {
            string ls = Path.Combine(pvsDir, "script.txt");
            File.WriteAllLines(ls, lines);
            return ls;
        }

        APIRECT Xmessage()
        {
            pvaOwned.Add(Run("xmessage", "-geometry 400x300+400+300 -title T hello"));
            APIRECT lRect = new APIRECT();
            Pump(() => Win32API.GetWindowRect(Win32API.FindWindow("Xmessage", "T"), out lRect));
            Pump(() => false, 500);
            return lRect;
        }

        [Fact]
        public void StartFillsOriginList()
        {
            FormTool lo = Open(Script("Origin 100, 50", "CheckPixel #336699 At 1 2", "Origin From \"T\" \"Xmessage\"", "Origin 100, 50"));
            Assert.Equal(new object[] { "Default", "(100, 50)", "Xmessage::T" }, Get<ComboBox>(lo, "ctlOriginPixel").Items.Cast<object>());
            Assert.Equal(0, Get<ComboBox>(lo, "ctlOriginPixel").SelectedIndex);
            Assert.Equal("F12", Get<TextBox>(lo, "txtHKStopRecord").Text);

            FormTool loNew = Open(Path.Combine(pvsDir, "new.txt"));
            Assert.Equal(new object[] { "Default" }, Get<ComboBox>(loNew, "ctlOriginPixel").Items.Cast<object>());
            Assert.Empty(loNew.CurrentScript.ActionQueue);
        }

        [Fact]
        public void PointAndSizeCapture()
        {
            APIRECT lRect = Xmessage();
            FormTool lo = Open();
            Drag(Get<PictureBox>(lo, "picPixelCapLT"), 950, 200);
            Assert.Equal("950", Get<TextBox>(lo, "txtPixelX").Text);
            Assert.Equal("200", Get<TextBox>(lo, "txtPixelY").Text);
            Assert.Equal("#336699", Get<TextBox>(lo, "txtPixelColors").Text);
            Assert.Equal(Color.FromArgb(0x33, 0x66, 0x99).ToArgb(), Get<Label>(lo, "labPreviewColor").BackColor.ToArgb());

            Drag(Get<PictureBox>(lo, "picPixelCapLT"), lRect.Right - 10, lRect.Top + 10);
            Assert.Equal("T", Get<TextBox>(lo, "txtOriginText").Text);
            Assert.Equal("Xmessage", Get<TextBox>(lo, "txtOriginClsName").Text);
            Assert.StartsWith("#336699 #", Get<TextBox>(lo, "txtPixelColors").Text);

            Drag(Get<PictureBox>(lo, "picPixelCapRB"), 600, 400);
            Assert.Equal((600 - lRect.Right + 10).ToString(), Get<TextBox>(lo, "txtPixelWidth").Text);
            Assert.Equal((400 - lRect.Top - 10).ToString(), Get<TextBox>(lo, "txtPixelHeight").Text);
        }

        [Fact]
        public void OriginsAreSubtracted()
        {
            APIRECT lRect = Xmessage();
            FormTool lo = Open(Script("Origin 500, 300", "Origin From \"T\" \"Xmessage\" RightBottom"));
            ComboBox loOrigins = Get<ComboBox>(lo, "ctlOriginPixel");
            loOrigins.SelectedIndex = 1;
            Drag(Get<PictureBox>(lo, "picPixelCapLT"), 700, 600);
            Assert.Equal("200", Get<TextBox>(lo, "txtPixelX").Text);
            Assert.Equal("300", Get<TextBox>(lo, "txtPixelY").Text);
            // The window is the one under the cursor, not at the relative point.
            Assert.Equal("T", Get<TextBox>(lo, "txtOriginText").Text);

            loOrigins.SelectedIndex = 2;
            Drag(Get<PictureBox>(lo, "picPixelCapLT"), 700, 600);
            Assert.Equal((700 - lRect.Right).ToString(), Get<TextBox>(lo, "txtPixelX").Text);
            Assert.Equal((600 - lRect.Bottom).ToString(), Get<TextBox>(lo, "txtPixelY").Text);

            // Back to the default entry: no origin is subtracted any more.
            loOrigins.SelectedIndex = 0;
            Drag(Get<PictureBox>(lo, "picPixelCapLT"), 700, 600);
            Assert.Equal("700", Get<TextBox>(lo, "txtPixelX").Text);
            Assert.Equal("600", Get<TextBox>(lo, "txtPixelY").Text);
        }

        [Fact]
        public void MissingOriginWindowShowsErrorAndStops()
        {
            FormTool lo = Open(Script("Origin From \"Nope\" \"Nothing\""));
            Drag(Get<PictureBox>(lo, "picPixelCapLT"), 650, 550);
            string lsColours = Get<TextBox>(lo, "txtPixelColors").Text;
            Color lPreview = Get<Label>(lo, "labPreviewColor").BackColor;
            Get<ComboBox>(lo, "ctlOriginPixel").SelectedIndex = 1;
            Task loBox = XdoWhenShown("Error", "windowactivate --sync %w key Return");
            Drag(Get<PictureBox>(lo, "picPixelCapLT"), 700, 600);
            Pump(() => loBox.IsCompleted);
            Assert.True(loBox.IsCompleted && loBox.Exception == null);
            Assert.Equal("650", Get<TextBox>(lo, "txtPixelX").Text);
            Assert.Null(Get<COriginAction>(lo, "pvoLastOrigin"));

            // Windows takes the capture away for the box; Mono leaves it on the magnifier until a
            // click there ends it. A press held past the next box then reads no pixel through the
            // screen DC that the first capture released.
            Xdo("mousemove " + At(Get<PictureBox>(lo, "picPixelCapLT")) + " click 1");
            loBox = XdoWhenShown("Error", "windowactivate --sync %w key Return");
            Xdo("mousemove " + At(Get<PictureBox>(lo, "picPixelCapLT")) + " mousedown 1");
            Pump(() => loBox.IsCompleted);
            Xdo("sleep 0.5 mousemove " + At(Get<PictureBox>(lo, "picPixelCapLT"), 2, 2) + " sleep 0.3 mouseup 1");
            Assert.Equal(lsColours, Get<TextBox>(lo, "txtPixelColors").Text);
            Assert.Equal(lPreview, Get<Label>(lo, "labPreviewColor").BackColor);

            Get<ComboBox>(lo, "ctlOriginPixel").SelectedIndex = 0;
            Xdo("mousemove " + At(Get<PictureBox>(lo, "picPixelCapLT")) + " click 1");
        }

        [Fact]
        public void ColourDialogAndPreview()
        {
            FormTool lo = Open();
            TextBox loColors = Get<TextBox>(lo, "txtPixelColors");
            loColors.Text = "#00FF00";
            // Once the dialog is laid out, its red swatch, then OK.
            Task loDialog = XdoWhenShown("Color", "sleep 0.5 mousemove --window %w 14 55 click 1 sleep 0.3 mousemove --window %w 37 282 click 1");
            Xdo("mousemove " + At(Get<Button>(lo, "btnSelColor")) + " click 1");
            Pump(() => loDialog.IsCompleted);
            Assert.True(loDialog.IsCompleted && loDialog.Exception == null, "" + loDialog.Exception);
            Pump(() => loColors.Text.Length > 7);
            Assert.Equal("#00FF00 #FF0000", loColors.Text);
            Assert.Equal(Color.Red.ToArgb(), Get<Label>(lo, "labPreviewColor").BackColor.ToArgb());

            loColors.Focus();
            Xdo("mousemove " + At(loColors, 12) + " click 1");
            Assert.Equal(Color.Lime.ToArgb(), Get<Label>(lo, "labPreviewColor").BackColor.ToArgb());
        }

        FormTool StartRecording(string hotKey)
        {
            // The window the recorded clicks land on.
            Xmessage();
            FormTool lo = Open(Path.Combine(pvsDir, "rec.txt"));
            Get<TabControl>(lo, "tabMain").SelectedIndex = 1;
            Pump(() => false, 500);
            Get<CheckBox>(lo, "chkCatchMouseMove").Checked = true;
            Get<TextBox>(lo, "txtIntervalForMove").Text = "100";
            if (hotKey != null)
                Xdo("mousemove " + At(Get<TextBox>(lo, "txtHKStopRecord")) + " click 1 sleep 0.3 key " + hotKey);
            // Pressed as a hand does, so that the window manager's activation comes before the click.
            Xdo("mousemove " + At(Get<Button>(lo, "btnRecord")) + " mousedown 1 sleep 0.2 mouseup 1 sleep 3");
            Assert.Equal(FormWindowState.Minimized, lo.WindowState);
            return lo;
        }

        string[] Recorded(FormTool form)
        {
            Pump(() => form.WindowState == FormWindowState.Normal && File.Exists(form.CurrentScript.FileName));
            Assert.Equal(FormWindowState.Normal, form.WindowState);
            return File.ReadAllLines(form.CurrentScript.FileName);
        }

        [Fact]
        public void RecordingStopsByHotKeyAndKeepsTheKey()
        {
            FormTool lo = StartRecording("F9");
            Xdo("mousemove 600 500 sleep 0.3 mousemove 650 520 sleep 0.3 click 1 click 5 sleep 0.2 type ab");
            Xdo("key F9");
            string[] la = Recorded(lo);
            Assert.Contains("Mouse Move At 600 500", la);
            Assert.Contains("Mouse Left Down At 650 520", la);
            Assert.Contains("Mouse Left Up At 650 520", la);
            Assert.Contains("Mouse Wheel -120 At 650 520", la);
            Assert.Equal(new[] { "Key A Down", "Key A Up", "Key B Down", "Key B Up" }, Array.FindAll(la, s => s.StartsWith("Key ")));
            Assert.Contains(la, s => s.StartsWith("Delay "));
            Assert.Equal(la.Length, lo.CurrentScript.ActionQueue.Count);

            // The next start shows the saved key.
            GlobalSettings.Load();
            Assert.Equal("F9", Get<TextBox>(Open(), "txtHKStopRecord").Text);
        }

        [Fact]
        public void RecordingStopsWhenActivated()
        {
            FormTool lo = StartRecording(null);
            Xdo("mousemove 600 500 click 1");
            Xdo("search --name ^Tool$ windowactivate");
            Assert.Equal(new[] { "Mouse Left Down At 600 500", "Mouse Left Up At 600 500" },
                Array.FindAll(Recorded(lo), s => s.StartsWith("Mouse") && !s.Contains("Move")));
        }

        [Fact]
        public void ConsoleStartPrintsTheRecording()
        {
            Xmessage();
            ProcessStartInfo loStart = new ProcessStartInfo("mono", string.Format("\"{0}\" -console \"{1}\"",
                new Uri(typeof(FormTool).Assembly.CodeBase).LocalPath, Path.Combine(pvsDir, "new.txt"))) { UseShellExecute = false, RedirectStandardOutput = true };
            loStart.EnvironmentVariables["XDG_CONFIG_HOME"] = pvsDir;
            Process lo = Process.Start(loStart);
            pvaOwned.Add(lo);
            Task<string> loLine = lo.StandardOutput.ReadLineAsync();
            IntPtr lh = IntPtr.Zero;
            Pump(() => (lh = Win32API.FindWindow(null, "Tool")) != IntPtr.Zero, 30000);
            Pump(() => false, 2000);
            // The Record tab, then Record; the default hot key F12 stops.
            Xdo(string.Format("windowactivate --sync {0} mousemove --window {0} 69 11 click 1 sleep 0.5 mousemove --window {0} 64 217 "
                + "mousedown 1 sleep 0.2 mouseup 1 sleep 3 mousemove 600 500 click 1 sleep 0.3 key F12", lh.ToInt64()));
            Pump(() => loLine.IsCompleted);
            Assert.StartsWith("[RECORD]", loLine.Result);
            string ls = System.Text.Encoding.UTF8.GetString(Convert.FromBase64String(loLine.Result.Substring(8)));
            Assert.Contains("\nMouse Left Down At 600 500\n", ls);
            Assert.Contains("\nMouse Left Up At 600 500\n", ls);
            Assert.False(File.Exists(Path.Combine(pvsDir, "new.txt")));
        }

        [Fact]
        public void MessageFormFadesAndCloses()
        {
            CFormInfo lo = new CFormInfo { TextMsg = "Recording saved" };
            pvaOwned.Add(lo);
            lo.Show();
            Label loLabel = Get<Label>(lo, "labMsg");
            Assert.Equal("Recording saved", loLabel.Text);
            Assert.Equal(loLabel.Width + 2 * loLabel.Left, lo.Width);
            double lfMax = 0;
            Pump(() => { if (!lo.IsDisposed) lfMax = Math.Max(lfMax, lo.Opacity); return lo.IsDisposed; }, 15000);
            Assert.True(lo.IsDisposed);
            Assert.True(lfMax > 0.9);
        }
    }
}
