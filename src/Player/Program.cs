using System;
using System.Windows.Forms;

namespace GarteBex.Player
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            // -1 attaches to the parent process console, so Console output reaches the launching
            // shell.
            Win32API.AttachConsole(-1);

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            
            Application.Run(new FormPlayer());
            Win32API.FreeConsole();
        }
    }
}
