using System;
using System.Windows.Forms;

namespace ZenraVex
{
    static class Program
    {
        /// <summary>
        /// The main entry point: the main window gets the command line (files to open, a .scsq
        /// sequence to start); it shows the splash screen itself.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new MDIParent(args));
        }
    }
}
