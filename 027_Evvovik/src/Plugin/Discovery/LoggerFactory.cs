namespace Evvovik.Plugin.Discovery
{
    using System;
    using NLog;
    using NLog.Config;
    using NLog.Targets;

    /// <summary>
    /// Discovery Logging layer
    /// (NLOG implnetation)
    /// </summary>
    internal class LoggerFactory
    {
        /// <summary>
        /// The logger object
        /// </summary>
        private static readonly Logger Log;

        /// <summary>
        /// Initializes static members of the <see cref="LoggerFactory"/> class.
        /// </summary>
        static LoggerFactory()
        {
            // Builds the shared logger once per process. Any exception here leaves Log null, which
            // turns every logging method below into a no-op.
            try
            {
                // for managing plugins to handle
                if (!ConfigurationContains("EvvovikLauncher/logs") && !ConfigurationContains("EvvovikServer/logs")
                     && !ConfigurationContains("RequestScan/logs") && !ConfigurationContains("EvvovikSniffer/logs")
                     && !ConfigurationContains("EvvovikStorage/logs"))
                {
                    // This plugin installs its own file configuration only when the current NLog
                    // configuration does not already log into one of the listed host log folders;
                    // otherwise messages go to the host's file.
                    LoggingConfiguration config = LoadLoggingConfiguration();
                    if (config != null)
                    {
                        // Assigning LogManager.Configuration replaces the configuration for the
                        // whole process, not only for this logger.
                        LogManager.Configuration = config;
                    }
                }

                Log = LogManager.GetCurrentClassLogger();
            }
            catch (Exception ex)
            {
                // NLog may be unusable at this point, so the error goes to the plain fallback text
                // file instead.
                LogLine(ex.Message);
                LogLine(ex.StackTrace);
                Log = null;
            }
        }

        /// <summary>
        /// Determines whether [contains] [the specified value].
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>
        ///   <c>true</c> if [contains] [the specified value]; otherwise, <c>false</c>.
        /// </returns>
        private static bool ConfigurationContains(string value)
        {
            // Only the target named "logfile" is checked. No configuration, no such target, or a
            // target of another type (the cast throws and is caught) all count as not found.
            try
            {
                if (LogManager.Configuration == null || LogManager.Configuration.AllTargets == null)
                {
                    return false;
                }
                var fileTarget = (FileTarget)LogManager.Configuration.FindTargetByName("logfile");
                if (fileTarget == null)
                {
                    return false;
                }

                // Compares against the string form of the file-name layout, so a host matches when
                // its pattern contains the folder text, e.g. ".../EvvovikServer/logs/...".
                return fileTarget.FileName.ToString().Contains(value);
            }
            catch
            {
                // ignored
            }

            return false;
        }

        /// <summary>
        /// Loads the logging configuration.
        /// </summary>
        /// <returns>LoggingConfiguration.</returns>
        private static LoggingConfiguration LoadLoggingConfiguration()
        {
            try
            {
                // Any failure returns null, and the caller then leaves the existing configuration
                // in place.
                var config = new LoggingConfiguration();

                // NLog expands the specialfolder token to the machine-wide application data
                // folder.
                const string FileName = @"${specialfolder:folder=CommonApplicationData}/Evvovik Dental Systems/EvvovikServerApi/logs/logfile.log";
                const string ArchiveFileName = @"${specialfolder:folder=CommonApplicationData}/Evvovik Dental Systems/EvvovikServerApi/logs/logfile.{#}.log";
                var fileTarget = new FileTarget();
                config.AddTarget("file", fileTarget);
                fileTarget.Name = "logfile";
                fileTarget.ArchiveFileName = ArchiveFileName;
                // Archived monthly with rolling numbers and at most 12 archives, so about a year
                // of older logs is kept beside the current file.
                fileTarget.ArchiveEvery = FileArchivePeriod.Month;
                fileTarget.ArchiveNumbering = ArchiveNumberingMode.Rolling;
                fileTarget.MaxArchiveFiles = 12;
                fileTarget.FileName = FileName;
                // Each line holds the date, the upper-case level, the logger name and the message,
                // separated by '|'.
                fileTarget.Layout = @"${longdate}|${level:uppercase=true}|${logger}|${message}";
                fileTarget.Encoding = System.Text.Encoding.UTF8;

                // rules
                var rule1 = new LoggingRule("*", LogLevel.Trace, fileTarget);
                // "*" at Trace sends messages of every level from every logger to this file.
                config.LoggingRules.Add(rule1);
                return config;
            }
            catch (Exception ex)
            {
                LogLine(ex.Message);
            }

            return null;
        }

        /// <summary>
        /// Gets the logging file.
        /// </summary>
        /// <value>The logging file</value>
        private static string LoggingFileName
        {
            get
            {
                // Fallback location is %TEMP%\nlogfile.log, or D:\Temp\nlogfile.log (the folder is
                // created if missing) when TEMP is unset or empty.
                string path = Environment.GetEnvironmentVariable("TEMP");
                if (string.IsNullOrEmpty(path))
                {
                    path = @"D:\Temp";
                    if (!System.IO.Directory.Exists(path))
                    {
                        System.IO.Directory.CreateDirectory(path);
                    }
                }

                path = System.IO.Path.Combine(path, "nlogfile.log");
                return path;
            }
        }

        /// <summary>
        /// Logs the line.
        /// </summary>
        /// <param name="message">The message.</param>
        private static void LogLine(string message)
        {
            try
            {
                // Opens the file in append mode and closes it on every call; a failure while
                // writing is dropped, so reporting an error here does not raise a new one.
                using (var sw = new System.IO.StreamWriter(LoggingFileName, true))
                {
                    // Uses local time in the current culture's default format.
                    var fullMessage = $"{DateTime.Now} {message}";
                    sw.WriteLine(fullMessage);
                }
            }
            catch (Exception)
            {
                // ignored
            }
        }

        /// <summary>
        /// Logs to the NLog implementation.
        /// </summary>
        /// <param name="value">The value.</param>
        public static void Trace(string value)
        {
            // Every wrapper returns without logging when the logger could not be created, so
            // callers need no null check.
            if (Log == null)
            {
                return;
            }

            Log.Trace(value);
        }

        /// <summary>
        /// Logs to the NLog implementation.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="args">The arguments.</param>
        public static void Trace(string value, params object[] args)
        {
            if (Log == null)
            {
                return;
            }

            Log.Trace(value, args);
        }

        /// <summary>
        /// Logs to the NLog implementation.
        /// </summary>
        /// <param name="value">The value.</param>
        public static void Debug(string value)
        {
            if (Log == null)
            {
                return;
            }

            Log.Debug(value);
        }

        /// <summary>
        /// Logs to the NLog implementation.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="args">The arguments.</param>
        public static void Debug(string value, params object[] args)
        {
            if (Log == null)
            {
                return;
            }

            Log.Debug(value, args);
        }

        /// <summary>
        /// Logs to the NLog implementation.
        /// </summary>
        /// <param name="value">The value.</param>
        public static void Info(string value)
        {
            if (Log == null)
            {
                return;
            }

            Log.Info(value);
        }

        /// <summary>
        /// Logs to the NLog implementation.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="args">The arguments.</param>
        public static void Info(string value, params object[] args)
        {
            if (Log == null)
            {
                return;
            }

            Log.Info(value, args);
        }

        /// <summary>
        /// Logs to the NLog implementation.
        /// </summary>
        /// <param name="value">The value.</param>
        public static void Warn(string value)
        {
            if (Log == null)
            {
                return;
            }

            Log.Warn(value);
        }

        /// <summary>
        /// Logs to the NLog implementation.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="args">The arguments.</param>
        public static void Warn(string value, params object[] args)
        {
            if (Log == null)
            {
                return;
            }

            Log.Warn(value, args);
        }

        /// <summary>
        /// Logs to the NLog implementation.
        /// </summary>
        /// <param name="value">The value.</param>
        public static void Warn(Exception value)
        {
            if (Log == null)
            {
                return;
            }

            // The generic overload logs the exception as a value through its ToString, which
            // includes the stack trace.
            Log.Warn<Exception>(value);
        }

        /// <summary>
        /// Logs to the NLog implementation.
        /// </summary>
        /// <param name="value">The value.</param>
        public static void Error(string value)
        {
            if (Log == null)
            {
                return;
            }

            Log.Error(value);
        }

        /// <summary>
        /// Logs to the NLog implementation.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="args">The arguments.</param>
        public static void Error(string value, params object[] args)
        {
            if (Log == null)
            {
                return;
            }

            Log.Error(value, args);
        }

        /// <summary>
        /// Logs to the NLog implementation.
        /// </summary>
        /// <param name="value">The value.</param>
        public static void Error(Exception value)
        {
            if (Log == null)
            {
                return;
            }

            Log.Error<Exception>(value);
        }

        /// <summary>
        /// Logs to the NLog implementation.
        /// </summary>
        /// <param name="value">The value.</param>
        public static void Fatal(string value)
        {
            if (Log == null)
            {
                return;
            }

            Log.Fatal(value);
        }

        /// <summary>
        /// Logs to the NLog implementation.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="args">The arguments.</param>
        public static void Fatal(string value, params object[] args)
        {
            if (Log == null)
            {
                return;
            }

            Log.Fatal(value, args);
        }

        /// <summary>
        /// Logs to the NLog implementation.
        /// </summary>
        /// <param name="value">The value.</param>
        public static void Fatal(Exception value)
        {
            if (Log == null)
            {
                return;
            }

            Log.Fatal<Exception>(value);
        }
    }
}
