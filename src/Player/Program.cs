/*
 * Starts the tool form, first attaching to the parent process's console so console-mode output
 * reaches the launching terminal.
 */
using System;
using System.Windows.Forms;
using GarteBex.Common;
using GarteBex.Properties;

namespace GarteBex.Player
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        /// <param name="args">[-console] [script file]</param>
        [STAThread]
        static void Main(string[] args)
        {
            Win32API.AttachConsole(-1);

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            
            GlobalSettings.Load();
            FormTool loForm = new FormTool();
            foreach (string ls in args)
            {
                // Arguments are read in order: "-console" in any case sets both console flags, and
                // any other argument is loaded as a script, with the last one winning. All of this
                // happens before Run, so Load sees it.
                if (ls.Equals("-console", StringComparison.OrdinalIgnoreCase))
                {
                    loForm.IsConsoleMode = true;
                    CScript.IsConsoleMode = true;
                }
                else
                {
                    loForm.CurrentScript = new CScript(ls);
                }
            }

            Application.Run(loForm);
            Win32API.FreeConsole();
        }
    }
}
