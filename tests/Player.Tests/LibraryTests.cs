using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using GarteBex;
using GarteBex.Common;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Player.Tests
{
    public class LibraryTests
    {
        static string TempDir()
        {
            string ls = Path.Combine(Path.GetTempPath(), "gbtest-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(ls);
            return ls;
        }

        [Fact]
        public void ActionText()
        {
            COriginAction loOrigin = new COriginAction(10, 20) { Base = 1 };
            Assert.Equal("Origin 10, 20 LeftBottom", loOrigin.ToText());
            Assert.Equal("(10, 20)", loOrigin.ToString());
            loOrigin = new COriginAction { Type = EnumActionTypes.OriginFrom, WinText = "a \"b\"", WinClassName = "Cls", Base = 3 };
            Assert.Equal("Origin From \"a \\\"b\\\"\" \"Cls\" RightBottom", loOrigin.ToText());
            Assert.Equal("Cls::a \"b\" RightBottom", loOrigin.ToString());
            Assert.Equal("Origin From Point 5, 6", new COriginAction(5, 6) { Type = EnumActionTypes.OriginFrom, IsPoint = true }.ToText());

            CMouseAction loMouse = new CMouseAction { Type = EnumActionTypes.MouseDown, Button = MouseButtons.Left, IsSetPos = true, Position = new Point(3, 4) };
            Assert.Equal("Mouse Left Down At 3 4", CScript.GetActionText(loMouse));
            CPixelAction loPixel = new CPixelAction();
            loPixel.FromText("checkpixel", "In #FF0000:0A #00FF00 At 10 @y");
            Assert.Equal("CheckPixel In #FF0000:0A #00FF00 At 10 @y", loPixel.ToText());
            Assert.Equal("Code \"VB\"\nx = 1\nEndCode", new CCodeAction { Language = "VB", Text = "x = 1" }.ToText());

            Assert.Equal("Key A Up", CScript.GetActionText(new CKeyAction { KeyCode = Keys.A, Type = EnumActionTypes.KeyUp }));
            Assert.Equal("Key F9 Down", CScript.GetActionText(new CKeyAction { KeyCode = Keys.F9 }));
            CAction loDelay = new CAction(EnumActionCategories.Control, EnumActionTypes.Delay) { Params = new object[] { 250 } };
            Assert.Equal("Delay 250", loDelay.ToString());
        }

        [Fact]
        public void PixelParsing()
        {
            CPixelAction loFind = new CPixelAction();
            Assert.Equal(0, loFind.FromText("findpixel", "#0000FF #00FF00 InRect 1 2 30 40 Repeat 5 4 Wait 3000 200"));
            Assert.Equal(EnumActionTypes.FindPixel, loFind.Type);
            Assert.Single(loFind.CheckColors);
            Assert.Equal(0xFF0000u, loFind.CheckColors[0].Value);
            Assert.Equal(new[] { 1, 2, 30, 40, 5, 4, 3000, 200 },
                new[] { loFind.X, loFind.Y, loFind.Width, loFind.Height, loFind.RepeatX, loFind.RepeatY, loFind.WaitTimeout, loFind.WaitInterval });

            CPixelAction loIn = new CPixelAction();
            Assert.Equal(0, loIn.FromText("findpixel", "In #0000FF #00FF00:1A InRect 1 2 3 4"));
            Assert.Equal(EnumActionTypes.FindPixelIn, loIn.Type);
            Assert.Equal(new[] { 0, 0x1A }, loIn.Tolerances);
            Assert.Equal(-1, loIn.WaitTimeout);

            CPixelAction loModel = new CPixelAction();
            Assert.Equal(0, loModel.FromText("findmodel", "\"m.png\" InRect 0 0 100 80 By #7F8FAB #123456:1A Preload Wait 5"));
            Assert.True(loModel.IsPreload);
            Assert.Equal("m.png", loModel.ModelFile);
            Assert.Equal("FindModel \"m.png\" InRect 0 0 100 80 By #7F8FAB #123456:1A Preload Wait 5 1000", loModel.ToText());

            // A Wait clause of @variables reads as one without values.
            CPixelAction loVar = new CPixelAction();
            Assert.Equal(0, loVar.FromText("checkpixel", "#FF0000 At @X 2 Wait @T @I"));
            Assert.Equal(new[] { 0, 1000 }, new[] { loVar.WaitTimeout, loVar.WaitInterval });

            CPixelAction loBad = new CPixelAction();
            Assert.Equal(4, loBad.FromText("checkpixel", "#FF0000 Near 1 2 Wait 5"));
            Assert.Equal(-1, loBad.WaitTimeout);

            CCodeAction loCode = new CCodeAction();
            Assert.Equal(0, loCode.FromText("code", "\"vb\""));
            Assert.Equal("VB", loCode.Language);
            Assert.Equal(4, new CCodeAction().FromText("code", "\"\""));
        }

        [Fact]
        public void ScriptReading()
        {
            string lsFile = Path.Combine(TempDir(), "s.txt");
            File.WriteAllLines(lsFile, new[] {
                "Origin 10, 20",
                "Origin From \"T \\\"x\\\"\" \"Cls\" RightTop",
                "Origin From \"Null\" \"\"",
                "Origin From Point 5, 6 LeftBottom",
                "Origin From @t @c",
                "Origin 1, 2 Sideways",
                "CheckPixel In #FF0000 #00FF00 At 1 2",
                "FindPixel #0000FF InRect 1 2 3 4",
                "Mouse Left Down At 1 1",
                "Code \"C#\"",
                "public static int main() {",
                "  return 1; }",
                "EndCode",
                "CheckPixel #FF0000 Near 1 2",
            });
            CScript loScript = new CScript(lsFile);
            CAction[] la = loScript.ActionQueue.ToArray();
            Assert.Equal(new[] { 1, 2, 3, 4, 5, 7, 8, 10 }, Array.ConvertAll(la, a => a.LineNumber));

            COriginAction lo = (COriginAction)la[0];
            Assert.Equal(new[] { 10, 20, 0 }, new[] { lo.X, lo.Y, lo.Base });
            Assert.Equal(EnumActionTypes.SetOrigin, lo.Type);
            lo = (COriginAction)la[1];
            Assert.Equal(EnumActionTypes.OriginFrom, lo.Type);
            Assert.Equal("T \"x\"", lo.WinText);
            Assert.Equal("Cls", lo.WinClassName);
            Assert.Equal(2, lo.Base);
            lo = (COriginAction)la[2];
            Assert.Null(lo.WinText);
            Assert.Null(lo.WinClassName);
            lo = (COriginAction)la[3];
            Assert.True(lo.IsPoint);
            Assert.Equal(new[] { 5, 6, 1 }, new[] { lo.X, lo.Y, lo.Base });
            Assert.Equal(new[] { "t", "c" }, ((COriginAction)la[4]).VarParamNames);

            Assert.Equal(EnumActionTypes.CheckPixelIn, la[5].Type);
            Assert.Equal(EnumActionTypes.FindPixel, la[6].Type);
            CCodeAction loCode = (CCodeAction)la[7];
            Assert.Equal("C#", loCode.Language);
            Assert.Equal("public static int main() {\n  return 1; }", loCode.Text);

            CScript loNew = new CScript(lsFile + ".new");
            Assert.Empty(loNew.ActionQueue);
            Assert.Equal(lsFile + ".new", loNew.FileName);
        }

        [Fact]
        public void ColourMatching()
        {
            Assert.True(CPixelAction.IsSimilarColor(new APICOLOR(10, 20, 30), new APICOLOR(14, 18, 30), 4));
            Assert.False(CPixelAction.IsSimilarColor(new APICOLOR(10, 20, 30), new APICOLOR(14, 18, 30), 3));
            Assert.False(CPixelAction.IsSimilarColor(0x0A141Eu, 0x0A141Fu, 0));
            Assert.True(CPixelAction.IsSimilarColor(0x0A141Eu, 0x0A141Eu, 0));

            CPixelAction lo = new CPixelAction();
            Assert.Equal(0, lo.FromText("checkpixel", "In #FF0000 #00FF00:05 #C80000:05 At 0 0"));
            Assert.True(lo.IsLike(255, 0, 0));
            Assert.False(lo.IsLike(250, 0, 0));
            Assert.True(lo.IsLike(0, 250, 5));
            Assert.False(lo.IsLike(0, 249, 0));
            Assert.Equal(0x0000FFu, lo.GetSimilarColor(255, 0, 0));
            Assert.Equal(0x00FF00u, lo.GetSimilarColor(3, 252, 0));
            Assert.Equal(0xFFFFFFFFu, lo.GetSimilarColor(0, 0, 255));
            // The uint forms take 0xRRGGBB.
            Assert.True(lo.IsLike(0xFF0000u));
            Assert.False(lo.IsLike(0x0000FFu));
            Assert.Equal(0x0000C8u, lo.GetSimilarColor(0xCB0001u));
        }

        [Fact]
        public void ModelLoading()
        {
            string lsDir = TempDir();
            using (Bitmap loBmp = new Bitmap(6, 5))
            {
                using (Graphics gr = Graphics.FromImage(loBmp)) gr.Clear(Color.Black);
                loBmp.SetPixel(2, 1, Color.Red);
                loBmp.SetPixel(4, 3, Color.Lime);
                loBmp.Save(Path.Combine(lsDir, "m.png"), System.Drawing.Imaging.ImageFormat.Png);
            }
            CPixelAction lo = new CPixelAction { ModelFile = "m.png" };
            Assert.True(lo.LoadModel(lsDir));
            Assert.Equal(2, lo.Model.Length);
            Assert.Equal(new[] { 3, 3 }, new[] { lo.ModelWidth, lo.ModelHeight });
            Assert.Equal(new[] { 0, 0, 255 }, new[] { lo.Model[0].X, lo.Model[0].Y, (int)lo.Model[0].Color.R });
            Assert.Equal(new[] { 2, 2, 255 }, new[] { lo.Model[1].X, lo.Model[1].Y, (int)lo.Model[1].Color.G });

            // With By colours, those colours are the background instead of black.
            File.WriteAllText(Path.Combine(lsDir, "s.txt"), "FindModel \"m.png\" InRect 0 0 10 10 By #FF0000 Preload\n");
            CPixelAction loPre = (CPixelAction)new CScript(Path.Combine(lsDir, "s.txt")).ActionQueue[0];
            Assert.Equal(29, loPre.Model.Length);
            Assert.Equal(new[] { 6, 5 }, new[] { loPre.ModelWidth, loPre.ModelHeight });
        }

        [Fact]
        public void OriginConversion()
        {
            int[][] laExpected = { new[] { 110, 520 }, new[] { 110, 480 }, new[] { 90, 520 }, new[] { 90, 480 } };
            for (int ii = 0; ii < 4; ii++)
            {
                COriginAction lo = new COriginAction(100, 500) { Base = ii };
                int x = 10, y = 20;
                lo.Convert(ref x, ref y, 0);
                Assert.Equal(laExpected[ii], new[] { x, y });
                lo.Convert(ref x, ref y, 1);
                Assert.Equal(new[] { 10, 20 }, new[] { x, y });
            }
            COriginAction loReset = new COriginAction(100, 500) { Base = 3, WinText = "T" };
            Point lPos = new Point(10, 20);
            loReset.Convert(ref lPos, 0);
            Assert.Equal(new Point(90, 480), lPos);
            loReset.Reset();
            Assert.Equal(new[] { 0, 0, 0 }, new[] { loReset.X, loReset.Y, loReset.Base });
            Assert.Equal("T", loReset.WinText);
        }

        [Theory]
        [InlineData("C#", "public static int main(int x) { return x * 2; }", "public static int main() {\n return y; }")]
        [InlineData("VB", "Public Shared Function main(x As Integer) As Integer\nReturn x * 2\nEnd Function",
            "Public Shared Function main() As Integer\nReturn y\nEnd Function")]
        public void CodeActions(string language, string code, string wrongCode)
        {
            CCodeAction lo = new CCodeAction { Language = language, Text = code, LineNumber = 5 };
            Assert.True(string.IsNullOrEmpty(lo.Compile()));
            Assert.Equal(42, lo.Invoke("main", 21));

            lo.Text = wrongCode;
            string lsErrors = lo.Compile();
            Assert.Contains("in line 7.", lsErrors);
            Assert.Contains("y", lsErrors);
        }

        [Fact]
        public void ImageInfoClone()
        {
            CImageInfo lo = new CImageInfo("a.png", System.Drawing.Imaging.ImageFormat.Png) { CacheImage = new Bitmap(2, 2), Tag = new object() };
            CImageInfo loCopy = (CImageInfo)lo.Clone();
            Assert.NotSame(lo.CacheImage, loCopy.CacheImage);
            Assert.Equal(lo.CacheImage.Size, loCopy.CacheImage.Size);
            Assert.Same(lo.Tag, loCopy.Tag);
            Assert.Equal("a.png", loCopy.FileName);
        }

        [Fact]
        public void RecorderStopRaisesStopedOnce()
        {
            CRecorder lo = new CRecorder();
            int llStoped = 0;
            lo.Stoped += r => llStoped++;
            lo.Stop();
            Assert.Equal(0, llStoped);
            Assert.True(lo.Start());
            lo.Stop();
            lo.Stop();
            Assert.Equal(1, llStoped);
        }
    }
}
