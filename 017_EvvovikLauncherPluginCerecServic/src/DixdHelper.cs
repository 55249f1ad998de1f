/*
 * Resolves transfer file paths under a product's data folder, deletes earlier files for a case id,
 * and starts external programs. GetDixdFile builds the path and rejects ids that would leave the
 * Transfer folder; DeleteOldDixdFile passes that path to GetFiles. StartProcess runs StartByThread
 * on a new thread and waits for it under StartLock. The thread reports failure through
 * _threadResult and records started processes in _startedProcesses, which CanStartProgram checks
 * before launching the same file and argument again.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using NLog;

namespace Evvovik.Launcher.Plugin.CerecService
{
    internal class DixdHelper
    {
        #region PrivateFields
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();
        private const string TransferFolder = "Transfer";
        /// <summary>
        /// Shared static state; StartProcess holds StartLock while using it, so overlapping calls
        /// from separate requests do not overwrite each other's values.
        /// </summary>
        private static readonly object StartLock = new object();
        /// <summary>
        /// Error text from the latest StartByThread run; empty means the start succeeded or was
        /// skipped. It is only touched while StartProcess holds StartLock.
        /// </summary>
        private static string _threadResult;
        /// <summary>
        /// File, argument and process id of each program started here. CanStartProgram creates the
        /// list lazily and removes records whose process no longer exists.
        /// </summary>
        private static IList<ProcessStruct> _startedProcesses;
        #endregion

        #region InternalMethods
        /// <summary>
        /// Returns &lt;data folder&gt;\Transfer\&lt;id&gt; with no extension, so id "123" gives
        /// "...\Transfer\123". Returns an empty string when the id would place the file elsewhere
        /// or when any step throws.
        /// </summary>
        internal static string GetDixdFile(string id, string productName)
        {
            string fileName = string.Format("{0}", id);
            string savePath = string.Format("{0}\\{1}", GetDataFolder(productName), TransferFolder);
            string result;
            try
            {
                if (!Directory.Exists(savePath))
                {
                    Directory.CreateDirectory(savePath);
                }
                result = Path.Combine(savePath, fileName);
                // Rejects ids such as "..\x", "sub\x" or a rooted path; Path.Combine would resolve
                // these outside Transfer or below it.
                if (!IsDirectlyInFolder(result, savePath))
                {
                    Logger.Warn("Transfer file name is not valid: {0}", fileName);
                    result = string.Empty;
                }
            }
            catch (Exception ex)
            {
                result = string.Empty;
                Logger.Fatal(ex);
            }
            return result;
        }

        [Obsolete]
        internal static string GetDixdFile(string firstname, string lastname, string birthday, string id, string productName)
        {
            string fileName = string.Format("{0}.{1}", id, "dixd");
            string savePath = string.Format("{0}\\{1},{2},{3},,{4}", GetDataFolder(productName), lastname, firstname, id, birthday);
            string result;
            try
            {
                result = Path.Combine(savePath, fileName);
            }
            catch (Exception ex)
            {
                result = ex.Message;
                Logger.Fatal(ex);
            }
            return result;
        }

        /// <summary>
        /// Blocks until the start attempt finishes. The worker thread is joined before the lock is
        /// released, so only one start runs at a time.
        /// </summary>
        internal static bool StartProcess(String fileName, String argument, out string errorMsg)
        {
            errorMsg = string.Empty;
            var processStructure = new ProcessStruct
            {
                FileName = fileName,
                Argument = argument
            };
            
            bool started;
            lock (StartLock)
            {
                var thread = new Thread(StartByThread) { IsBackground = true };
                thread.Start(processStructure);
                thread.Join();
                // When the same file and argument are still running, StartByThread returns without
                // setting an error, so the call still counts as started.
                started = string.IsNullOrEmpty(_threadResult);
            }
            if (started) { return true; }

            return false;
        }
            
        /// <summary>
        /// Returns true when nothing matches or when every match was deleted. Returns false with a
        /// message when the path cannot be resolved or a delete throws; files deleted before the
        /// failing one stay deleted.
        /// </summary>
        internal static bool DeleteOldDixdFile(string id, string productName, out string errorMsg)
        {
            errorMsg = string.Empty;
            bool result;
            string dixdFile = GetDixdFile(id, productName);
            if (string.IsNullOrEmpty(dixdFile))
            {
                errorMsg = "No file(s) found!";
                return false;
            }
            string[] files = GetFiles(dixdFile);
            if (files == null)
            {
                errorMsg = "No file(s) found!";
                return false;
            }
            if (files.Any())
            {
                try
                {
                    foreach (var file in files)
                    {
                        File.Delete(file);
                    }
                    result = true;
                }
                catch (Exception ex)
                {
                    Logger.Fatal(ex);
                    errorMsg = ex.Message;
                    result = false;
                }
            }
            else
            {
                result = true;
            }
            return result;
        }
        #endregion

        /// <summary>
        /// Turns a path into a top-level search in its own directory. "D:\T\123" searches D:\T for
        /// "123.*", while "D:\T\123.dixd" matches only that name. Returns null when the directory
        /// part or the file part is empty.
        /// </summary>
        public static String[] GetFiles(String name)
        {
            string directory = Path.GetDirectoryName(name);
            string filename = Path.GetFileName(name);
            if (string.IsNullOrEmpty(directory) || string.IsNullOrEmpty(filename))
            {
                return null;
            }
            string ext = Path.GetExtension(name);
            if (string.IsNullOrEmpty(ext))
            {
                filename += ".*";
            }
            var result = Directory.GetFiles(directory, filename, SearchOption.TopDirectoryOnly);
            return result;
        }

        #region PrivateMethods
        /// <summary>
        /// Compares the normalized parent of the file with the normalized folder, ignoring case and
        /// trailing separators. For example, "D:\T\..\x" normalizes to "D:\x", whose parent differs
        /// from D:\T; a path ending in a separator has no file name and fails.
        /// </summary>
        private static bool IsDirectlyInFolder(string filePath, string folder)
        {
            char[] separators = { Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar };
            string fullFolder = Path.GetFullPath(folder).TrimEnd(separators);
            string fullFile = Path.GetFullPath(filePath);
            string fileFolder = Path.GetDirectoryName(fullFile);
            if (string.IsNullOrEmpty(fileFolder) || string.IsNullOrEmpty(Path.GetFileName(fullFile)))
            {
                return false;
            }
            return string.Equals(fileFolder.TrimEnd(separators), fullFolder, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Maps the product name to its configured path, then maps that path to the data folder,
        /// both through ConfigurationLauncherController.
        /// </summary>
        private static string GetDataFolder(string productName)
        {
            string productNamePath = ConfigurationLauncherController.GetProductNamePath(productName);
            string result = ConfigurationLauncherController.GetDataFolder(productNamePath);
            return result;
        }

        private static void StartByThread(object value)
        {
            // Cleared first so that a failure from a previous call cannot be reported for this
            // one.
            _threadResult = string.Empty;
            var processStructure = (ProcessStruct)value;
            if (!CanStartProgram(processStructure))
            {
                return;
            }
            var process = new Process();
            try
            {
                // With UseShellExecute off, FileName is started directly as an executable instead
                // of being opened through the shell.
                var startInfo = new ProcessStartInfo(processStructure.FileName)
                {
                    WindowStyle = ProcessWindowStyle.Normal,
                    Arguments = processStructure.Argument,
                    UseShellExecute = false,
                    CreateNoWindow = false
                };
                Logger.Debug("Process Start: FileName: {0}", processStructure.FileName);
                process.StartInfo = startInfo;
                process.Start();
                Logger.Debug("Process started");
                // processStructure is an unboxed copy, so the id is set on it before that copy is
                // added to the list.
                processStructure.Id = process.Id;
                _startedProcesses.Add(processStructure);
            }
            catch (Exception ex)
            {
                Logger.Fatal(ex);
                _threadResult = ex.Message;
            }
        }

        /// <summary>
        /// Returns false when a recorded process with the same file name and argument, compared
        /// case-insensitively, is still running. Records whose id no longer resolves are removed,
        /// and the start is then allowed.
        /// </summary>
        private static bool CanStartProgram(ProcessStruct processStruct)
        {
            if (_startedProcesses == null)
            {
                _startedProcesses = new List<ProcessStruct>();
            }
            IEnumerable<ProcessStruct> sameProcesses = _startedProcesses.Where(p =>
                string.Equals(p.Argument, processStruct.Argument, StringComparison.CurrentCultureIgnoreCase) &&
                string.Equals(p.FileName, processStruct.FileName, StringComparison.CurrentCultureIgnoreCase));
            IList<ProcessStruct> goneProcesses = null;
            foreach (var startedProcess in sameProcesses)
            {
                try
                {
                    // GetProcessById throws when no process has this id, which sends the record to
                    // goneProcesses.
                    Process process = Process.GetProcessById(startedProcess.Id);
                    if (!process.HasExited)
                    {
                        Logger.Warn("Program is already running, exiting");
                        return false;
                    }
                }
                catch (Exception)
                {
                    if (goneProcesses == null)
                    {
                        goneProcesses = new List<ProcessStruct>();
                    }
                    goneProcesses.Add(startedProcess);
                }
            }
            // Removal waits until the loop ends, because sameProcesses enumerates
            // _startedProcesses lazily and the list must not change during enumeration.
            if (goneProcesses != null)
            {
                foreach (var goneProcess in goneProcesses)
                {
                    _startedProcesses.Remove(goneProcess);
                }
            }
            return true;
        }
        #endregion

        private struct ProcessStruct
        {
            public string FileName;
            public string Argument;
            public int Id;
        }
    }
}
