/*
 * Shows the add-client dialog modally. If it closes with OK, it writes its eight settings to the
 * console as name=value lines; any other result writes Cancelled instead.
 */
using System;
using System.Windows.Forms;
using TestServerX;

namespace Example
{
    internal static class Program
    {
        /// <summary>
        /// Windows Forms needs the UI thread to run in a single-threaded apartment.
        /// </summary>
        [STAThread]
        private static void Main()
        {
            Application.EnableVisualStyles();
            using (AddNewClient dialog = new AddNewClient())
            {
                if (dialog.ShowDialog() != DialogResult.OK)
                {
                    Console.WriteLine("Cancelled");
                    return;
                }
                // Settings are read inside the using block, before the dialog is disposed.
                Console.WriteLine("ClientAddress=" + dialog.ClientAddress);
                Console.WriteLine("Port=" + dialog.Port);
                Console.WriteLine("RepeaterID=" + dialog.RepeaterID);
                Console.WriteLine("ConnectionType=" + dialog.ConnectionType);
                Console.WriteLine("ProxyAddress=" + dialog.ProxyAddress);
                Console.WriteLine("ProxyPort=" + dialog.ProxyPort);
                Console.WriteLine("ProxyUser=" + dialog.ProxyUser);
                Console.WriteLine("ProxyPassword=" + dialog.ProxyPassword);
            }
        }
    }
}
