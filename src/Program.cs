/*
 * Runs the Windows Forms message loop on a new BrowserUI main window, in a single-threaded
 * apartment.
 */
using System;
using System.Windows.Forms;

namespace TibcoMessageAdmin
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.Run(new BrowserUI());
        }
    }
}
