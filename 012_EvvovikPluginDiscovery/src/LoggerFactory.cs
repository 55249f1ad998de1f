/*
 * A static logging front end over NLog. The static constructor first checks whether a "logfile"
 * file target already writes under one of the listed log folders. If none does, it installs its
 * own monthly-archived file configuration. It then takes a logger for this class. If any setup
 * step throws, the error goes to a plain text file in the temp folder and Log stays null. Every
 * public method then returns without writing, so callers never need to guard their logging calls.
 */
using System;
using System.IO;
using NLog;
using NLog.Config;
using NLog.Layouts;
using NLog.Targets;
using Encoding = System.Text.Encoding;

namespace Evvovik.Plugin.Discovery
{
    public class LoggerFactory
    {
        private static readonly Logger Log;

        static LoggerFactory()
        {
            try
            {
                // The configuration is replaced only when all five checks fail; for example, if
                // the "logfile" target's path contains "EvvovikServer/logs", that configuration is
                // kept and only a logger is attached to it.
                if (!ConfigurationContains("EvvovikLauncher/logs") &&
                    !ConfigurationContains("EvvovikServer/logs") &&
                    !ConfigurationContains("RequestScan/logs") &&
                    !ConfigurationContains("EvvovikSniffer/logs") &&
                    !ConfigurationContains("EvvovikStorage/logs"))
                {
                    var configuration = LoadLoggingConfiguration();
                    // A null result means building the configuration failed and was already
                    // reported through LogLine, so whatever configuration LogManager holds stays
                    // in place.
                    if (configuration != null)
                        LogManager.Configuration = configuration;
                }
                // This runs after the configuration decision, so the logger uses whichever
                // configuration is active at that point.
                Log = LogManager.GetCurrentClassLogger();
            }
            catch (Exception exc)
            {
                LogLine(exc.Message);
                LogLine(exc.StackTrace);
                // A null Log is the flag every public method checks, which turns all later logging
                // calls into silent returns.
                Log = null;
            }
        }

        /// <summary>
        /// Checks the NLog configuration.
        /// </summary>
        /// <param name="value">
        /// File content value string.
        /// </param>
        /// <returns>
        /// True if the value string exists as logger target value.
        /// </returns>
        private static bool ConfigurationContains(string value)
        {
            try
            {
                // Check configuration
                if (LogManager.Configuration == null || LogManager.Configuration.AllTargets == null)
                    return false;
                // The cast expects the target named "logfile" to be a FileTarget; if it is another
                // type, the cast throws and the catch below returns false, the same as finding no
                // match.
                var logTarget = (FileTarget)LogManager.Configuration.FindTargetByName("logfile");
                if (logTarget == null)
                    return false;
                // This is a plain substring test on the file name layout's text, so a value such
                // as "RequestScan/logs" matches anywhere in the path.
                return logTarget.FileName.ToString().Contains(value);
            }
            catch
            {
                // IGNORE FAILURE
            }
            return false;
        }

        /// <summary>
        /// Setup log file appender for logging.
        /// </summary>
        /// <returns>
        /// Logging configuration instance, otherwise null.
        /// </returns>
        private static LoggingConfiguration LoadLoggingConfiguration()
        {
            try
            {
                // Setup configuration
                var configuration = new LoggingConfiguration();
                // Create and append target
                var target = new FileTarget();
                configuration.AddTarget("file", target);
                // Configure target
                target.Name = "logfile";
                target.ArchiveFileName = @"${specialfolder:folder=CommonApplicationData}/Evvovik Dental Systems/" +
                                          "EvvovikServerApi/logs/logfile.{#}.log";
                // With monthly archiving, rolling numbering and at most 12 archives, the log keeps
                // roughly one year of history besides the current logfile.log.
                target.ArchiveEvery = FileArchivePeriod.Month;
                target.ArchiveNumbering = ArchiveNumberingMode.Rolling;
                target.MaxArchiveFiles = 12; // number of logfiles to keep
                target.FileName = @"${specialfolder:folder=CommonApplicationData}/Evvovik Dental Systems/" +
                                  "EvvovikServerApi/logs/logfile.log";
                target.Layout = "${longdate}|${level:uppercase=true}|${logger}|${message}";
                target.Encoding = Encoding.UTF8;
                // Create and append target to configuration
                LoggingRule rule1 = new LoggingRule("*", LogLevel.Trace, target);
                // The "*" rule sends every logger at Trace level and above to this file target.
                configuration.LoggingRules.Add(rule1);
                // Return configuration
                return configuration;
            }
            catch (Exception exc)
            {
                LogLine(exc.Message);
            }
            return null;
        }

        /// <summary>
        /// Gets the name of the logging file.
        /// </summary>
        /// <value>
        /// The name of the logging file.
        /// </value>
        private static string LoggingFileName
        {
            get
            {
                // If TEMP is unset or empty, the path falls back to D:\Temp, creating the folder
                // when needed; with TEMP set to C:\Temp the result is C:\Temp\nlogfile.log.
                var tempDir = Environment.GetEnvironmentVariable("TEMP");
                if (string.IsNullOrEmpty(tempDir))
                {
                    tempDir = @"D:\Temp";
                    if (!Directory.Exists(tempDir))
                        Directory.CreateDirectory(tempDir);
                }
                tempDir = Path.Combine(tempDir, "nlogfile.log");
                return tempDir;
            }
        }

        /// <summary>
        /// Log line to traces and debug file.
        /// </summary>
        /// <param name="message">
        /// Single message.
        /// </param>
        private static void LogLine(string message)
        {
            // The file is opened in append mode and closed on every call, and any failure is
            // swallowed, so reporting a setup error can never throw out of the static constructor.
            try
            {
                // Open the file once for exclusive writing.   
                using (var appender = new StreamWriter(LoggingFileName, true))
                {
                    String messageOutput = String.Format("{0} {1}", DateTime.Now, message);
                    appender.WriteLine(messageOutput);
                }
            }
            catch (Exception)
            {
            }
        }

        #region Public Members

        /// <summary>
        /// Each public method follows the same pattern: it does nothing while Log is null and
        /// otherwise forwards to the NLog method of the same level.
        /// </summary>
        public static void Trace(string value)
        {
            if (Log == null)
                return;
            Log.Trace(value);
        }

        /// <summary>
        /// The args are passed to NLog's formatting, as in Fatal("DiscoveryDelegate.Stop: {0}",
        /// exc.Message), where {0} is replaced by the message.
        /// </summary>
        public static void Trace(string value, params object[] args)
        {
            if (Log == null)
                return;
            Log.Trace(value, args);
        }

        public static void Debug(string value)
        {
            if (Log == null)
                return;
            Log.Debug(value);
        }

        public static void Debug(string value, params object[] args)
        {
            if (Log == null)
                return;
            Log.Debug(value, args);
        }

        public static void Info(string value)
        {
            if (Log == null)
                return;
            Log.Info(value);
        }

        public static void Info(string value, params object[] args)
        {
            if (Log == null)
                return;
            Log.Info(value, args);
        }

        public static void Warn(string value)
        {
            if (Log == null)
                return;
            Log.Warn(value);
        }

        public static void Warn(string value, params object[] args)
        {
            if (Log == null)
                return;
            Log.Warn(value, args);
        }

        /// <summary>
        /// These overloads pass the exception object itself rather than only its message, which the
        /// string overloads would receive.
        /// </summary>
        public static void Warn(Exception value)
        {
            if (Log == null)
                return;
            Log.Warn(value);
        }

        public static void Error(string value)
        {
            if (Log == null)
                return;
            Log.Error(value);
        }

        public static void Error(string value, params object[] args)
        {
            if (Log == null)
                return;
            Log.Error(value, args);
        }

        public static void Error(Exception value)
        {
            if (Log == null)
                return;
            Log.Error(value);
        }

        public static void Fatal(string value)
        {
            if (Log == null)
                return;
            Log.Fatal(value);
        }


        public static void Fatal(string value, params object[] args)
        {
            if (Log == null)
                return;
            Log.Fatal(value, args);
        }

        public static void Fatal(Exception value)
        {
            if (Log == null)
                return;
            Log.Fatal(value);
        }

        #endregion
    }
}
