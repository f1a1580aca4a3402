using System;
using System.Windows.Forms;

namespace Bootloader
{
    /// <summary>
    /// Entry point; Main is marked STAThread because Windows Forms requires a single-threaded
    /// apartment.
    /// </summary>
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            // Must run before the first window is created, or it throws.
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new MainForm());
        }
    }
}
