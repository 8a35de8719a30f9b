using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

namespace GarteBex.Common
{
    /// <summary>
    /// 脚本：从脚本文件读取的动作队列
    /// </summary>
    public class CScript
    {
        /// <summary>
        /// 控制台模式：信息输出到控制台
        /// </summary>
        public static bool IsConsoleMode = false;
        /// <summary>
        /// Base words indexed by COriginAction.Base: 1 mirrors y, 2 mirrors x, 3 both (see
        /// COriginAction.Convert); 0 adds nothing.
        /// </summary>
        public static string[] OriginBasePatterns = new string[] { "", "LeftBottom", "RightTop", "RightBottom" };

        public string FileName = null;
        public List<CAction> ActionQueue = new List<CAction>();

        /// <summary>
        /// Reads a script file; a file that does not exist yet gives an empty script.
        /// </summary>
        /// <param name="fileName">脚本文件</param>
        public CScript(string fileName)
        {
            FileName = fileName;
            if (!File.Exists(fileName)) return;
            string[] laLines = File.ReadAllLines(fileName, Encoding.UTF8);
            string lsBaseDir = Path.GetDirectoryName(Path.GetFullPath(fileName));
            for (int ii = 0; ii < laLines.Length; ii++)
            {
                string ls = laLines[ii].Trim();
                Match m = Regex.Match(ls, @"^(\w+)\s*(.*)$");
                if (!m.Success) continue;
                string lsType = m.Groups[1].Value.ToLower();
                string lsParams = m.Groups[2].Value;
                CAction loAction = null;
                if (lsType == "origin")
                {
                    loAction = ParseOrigin(ls);
                }
                else if (lsType == "checkpixel" || lsType == "findpixel" || lsType == "findmodel")
                {
                    CPixelAction loPixel = new CPixelAction();
                    if (loPixel.FromText(lsType, lsParams) == 0)
                    {
                        if (loPixel.IsPreload) loPixel.LoadModel(lsBaseDir);
                        loAction = loPixel;
                    }
                }
                else if (lsType == "code")
                {
                    CCodeAction loCode = new CCodeAction();
                    if (loCode.FromText(lsType, lsParams) == 0)
                    {
                        List<string> laCode = new List<string>();
                        int jj = ii + 1;
                        for (; jj < laLines.Length && !laLines[jj].Trim().Equals("EndCode", StringComparison.OrdinalIgnoreCase); jj++)
                            laCode.Add(laLines[jj]);
                        loCode.Text = string.Join("\n", laCode);
                        loCode.LineNumber = ii + 1;
                        ActionQueue.Add(loCode);
                        ii = jj;
                    }
                    continue;
                }
                if (loAction != null)
                {
                    loAction.LineNumber = ii + 1;
                    ActionQueue.Add(loAction);
                }
            }
        }

        /// <summary>
        /// Reads the forms COriginAction.ToText writes; null when the line is none of them.
        /// </summary>
        static COriginAction ParseOrigin(string line)
        {
            const string VALUE = @"(""(?:[^""\\]|\\.)*""|@[A-Z_]+[A-Z0-9_]*|-?\d+)";
            Match m = Regex.Match(line, @"^origin\s+(from\s+)?(point\s+)?" + VALUE + @"[,\s]+" + VALUE + @"(?:\s+(\w+))?\s*$",
                RegexOptions.IgnoreCase);
            if (!m.Success) return null;
            COriginAction loOrigin = new COriginAction();
            bool lbIsWindow = m.Groups[1].Success && !m.Groups[2].Success;
            if (m.Groups[1].Success) loOrigin.Type = EnumActionTypes.OriginFrom;
            loOrigin.IsPoint = m.Groups[2].Success;
            for (int ii = 0; ii < 2; ii++)
            {
                string ls = m.Groups[3 + ii].Value;
                if (ls.StartsWith("@"))
                {
                    if (loOrigin.VarParamNames == null) loOrigin.VarParamNames = new string[2];
                    loOrigin.VarParamNames[ii] = ls.Substring(1);
                }
                else if (ls.StartsWith("\"") != lbIsWindow)
                {
                    return null;
                }
                else if (lbIsWindow)
                {
                    // ToText writes a null title as "Null" and a null class as "".
                    ls = Regex.Replace(ls.Substring(1, ls.Length - 2), @"\\(.)", "$1");
                    if (ii == 0) loOrigin.WinText = ls == "Null" ? null : ls;
                    else loOrigin.WinClassName = ls.Length == 0 ? null : ls;
                }
                else if (ii == 0) loOrigin.X = int.Parse(ls);
                else loOrigin.Y = int.Parse(ls);
            }
            if (m.Groups[5].Success)
            {
                loOrigin.Base = Array.FindIndex(OriginBasePatterns,
                    s => s.Equals(m.Groups[5].Value, StringComparison.OrdinalIgnoreCase));
                if (loOrigin.Base < 1) return null;
            }
            return loOrigin;
        }

        /// <summary>
        /// 0xRRGGBB &lt;-&gt; 0xBBGGRR
        /// </summary>
        public static uint ReverseRGB(uint lColor)
        {
            return ((lColor & 0xFF) << 16) | (lColor & 0xFF00) | ((lColor >> 16) & 0xFF);
        }

        /// <summary>
        /// Escapes a title for a quoted script string; the script reader undoes it.
        /// </summary>
        public static string EscapeString(string text)
        {
            return text.Replace("\\", "\\\\").Replace("\"", "\\\"");
        }

        /// <summary>
        /// The script line of one action.
        /// </summary>
        public static string GetActionText(CAction action)
        {
            CKeyAction loKey = action as CKeyAction;
            if (loKey != null)
                return string.Format("Key {0} {1}", loKey.KeyCode, loKey.Type == EnumActionTypes.KeyUp ? "Up" : "Down");
            if (action.Type == EnumActionTypes.Delay)
                return "Delay " + action.Params[0];
            return action.ToText();
        }

        /// <summary>
        /// Looks the window of an Origin From up again: by WinText and WinClassName, or with
        /// IsPoint the window at (X, Y). Sets WinHandle (IntPtr.Zero when none) and WinRect.
        /// </summary>
        /// <returns>The window's corner picked by Base.</returns>
        public static APIPOINT TryGetOrigin(ref COriginAction origin)
        {
            APIPOINT lPoint = new APIPOINT();
            origin.WinHandle = origin.IsPoint
                ? Win32API.WindowFromPoint(new System.Drawing.Point(origin.X, origin.Y))
                : Win32API.FindWindow(origin.WinClassName, origin.WinText);
            if (origin.WinHandle == IntPtr.Zero || !Win32API.GetWindowRect(origin.WinHandle, out origin.WinRect))
            {
                origin.WinHandle = IntPtr.Zero;
                return lPoint;
            }
            lPoint.X = (origin.Base == 2 || origin.Base == 3) ? origin.WinRect.Right : origin.WinRect.Left;
            lPoint.Y = (origin.Base == 1 || origin.Base == 3) ? origin.WinRect.Bottom : origin.WinRect.Top;
            return lPoint;
        }
    }
}
