using System;
using System.Windows.Forms;

namespace ATTACK.OUT_Editor_Special_Awesome
{
    internal static class Program
    {
        /// <summary>
        /// Runs the default instance of Form1 as the main window.
        /// </summary>
        [STAThread]
        private static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(My.MyProject.Forms.Form1);
        }
    }
}
