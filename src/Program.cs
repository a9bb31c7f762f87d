using System;
using System.Windows.Forms;

namespace iMulator
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [MTAThread]
        static void Main()
        {
            // Blocks until MainForm closes, then Main returns and the process exits.
            Application.Run(new MainForm());

        }
    }
}
