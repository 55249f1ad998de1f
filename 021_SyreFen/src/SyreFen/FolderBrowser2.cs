// Evvovik_Converter.FolderBrowser2: the folder picker of the configuration page, written from its
// callers (DirectoryPath in and out, ShowDialog with the FOS_PICKFOLDERS option).
using System.Windows.Forms;

namespace Evvovik_Converter
{
    public class FolderBrowser2
    {
        public enum FOS : uint
        {
            FOS_PICKFOLDERS = 0x20,
            FOS_FORCEFILESYSTEM = 0x40
        }

        public string DirectoryPath { get; set; }

        public DialogResult ShowDialog(IWin32Window owner, FOS options, bool showNewFolderButton)
        {
            using (var dialog = new FolderBrowserDialog { SelectedPath = DirectoryPath ?? string.Empty, ShowNewFolderButton = showNewFolderButton })
            {
                var result = dialog.ShowDialog(owner);
                if (result == DialogResult.OK)
                    DirectoryPath = dialog.SelectedPath;
                return result;
            }
        }
    }
}
