/*
 * Starts the Windows Forms message loop on an STA thread, running a new MainForm.
 */
using System;
using System.Windows.Forms;

namespace AutomaticScreenshotoConverter
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.Run(new MainForm());
        }
    }
}
