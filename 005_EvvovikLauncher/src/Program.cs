/*
 * Prepares and starts the launcher: it shows unhandled UI-thread exceptions in a message box,
 * copies bundled .sqlite database files into the shared application-data folder when they are not
 * there yet, and then runs MainForm's message loop. If no source database folder can be found, the
 * process ends with exit code -1 before the form is created.
 */
using System;
using System.IO;
using System.Threading;
using System.Windows.Forms;

namespace Evvovik.Launcher
{
    internal static class Program
    {
        /// <summary>
        /// Der Haupteinstiegspunkt für die Anwendung.
        /// </summary>
        [STAThread]
        private static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault( false );
            // Only exceptions on the UI thread reach this handler; it shows the stack trace as the
            // body and the message as the caption.
            Application.ThreadException += ApplicationThreadException;

            // Relative path, combined below with the CommonApplicationData folder.
            CopyDatabaseFiles(@"Evvovik Dental Systems\EvvovikLauncher\Database");

            Application.Run( new Form.MainForm() );
        }

        private static void ApplicationThreadException( object sender, ThreadExceptionEventArgs e )
        {
            MessageBox.Show( e.Exception.StackTrace, e.Exception.Message, MessageBoxButtons.OK, MessageBoxIcon.Hand );
        }

        private static void CopyDatabaseFiles( string destDatabaseFolder )
        {
            // Looks for the source folder next to the working directory first, then under Program
            // Files.
            string fromAppFolder = Path.Combine( Environment.CurrentDirectory, @"Plugins\Database");
            if (!Directory.Exists(fromAppFolder))
            {
                fromAppFolder = Path.Combine( Environment.GetFolderPath( Environment.SpecialFolder.ProgramFiles ), "Evvovik Dental Systems" );
                fromAppFolder = Path.Combine( fromAppFolder, "EvvovikLauncher" );
                fromAppFolder = Path.Combine( fromAppFolder, @"Plugins\Database" );
                if ( !Directory.Exists( fromAppFolder ) )
                {
                    // A 32-bit process on 64-bit Windows gets the "Program Files (x86)" path, so
                    // stripping the suffix also tries the 64-bit Program Files folder.
                    fromAppFolder = fromAppFolder.Replace(" (x86)", "");
                    
                    if (!Directory.Exists(fromAppFolder))
                    {
                        MessageBox.Show( "Folder not found! Program stopped.", fromAppFolder, MessageBoxButtons.OK, MessageBoxIcon.Hand );
                        Environment.Exit( -1 );
                    }
                }
            }

            string fromCommonAppData = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
            if (!string.IsNullOrEmpty(fromCommonAppData))
            {
                string destFolder = Path.Combine(fromCommonAppData, destDatabaseFolder);
                string[] files = Directory.GetFiles(fromAppFolder, "*.sqlite");

                try
                {
                    if (!Directory.Exists(destFolder))
                    {
                        Directory.CreateDirectory(destFolder);
                    }

                    foreach (string source in files)
                    {
                        string fileName = Path.GetFileName(source);
                        if (fileName != null)
                        {
                            string destination = Path.Combine(destFolder, fileName);
                            // Existing files are never overwritten, so databases already in use
                            // keep their data.
                            if (!File.Exists(destination))
                            {
                                File.Copy(source, destination);
                            }
                        }
                    }
                }
                catch (Exception exc)
                {
                    // A failure during copying is only shown to the user; startup continues with
                    // whatever files were copied.
                    MessageBox.Show(exc.Message, exc.StackTrace, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
            }
        }
    }
}
