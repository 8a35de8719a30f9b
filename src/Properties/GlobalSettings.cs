using System;
using System.IO;
using System.Windows.Forms;

namespace GarteBex.Properties
{
    /// <summary>
    /// Settings kept between starts, one "NAME=value" line each in FileName.
    /// </summary>
    public static class GlobalSettings
    {
        public const Keys DEF_HK_STOPRECORD = Keys.F12;

        /// <summary>
        /// The settings file in the user's application data; tests point it at a folder of their own.
        /// </summary>
        public static string FileName = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "GarteBex", "Player.settings");

        /// <summary>
        /// The hot key that stops event recording.
        /// </summary>
        public static Keys HK_STOPRECORD = DEF_HK_STOPRECORD;

        /// <summary>
        /// Reads FileName; a missing file or value keeps the default.
        /// </summary>
        public static void Load()
        {
            HK_STOPRECORD = DEF_HK_STOPRECORD;
            if (!File.Exists(FileName)) return;
            foreach (string ls in File.ReadAllLines(FileName))
            {
                Keys lKey;
                if (ls.StartsWith("HK_STOPRECORD=") && Enum.TryParse(ls.Substring(14), out lKey))
                    HK_STOPRECORD = lKey;
            }
        }

        public static void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(FileName));
            File.WriteAllText(FileName, "HK_STOPRECORD=" + HK_STOPRECORD + Environment.NewLine);
        }
    }
}
