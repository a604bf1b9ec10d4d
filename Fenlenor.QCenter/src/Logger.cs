/*
 * Wraps a single NSpring stream logger, registered under a key, behind static methods. Init stores
 * the namespace, file path and key, recreates the log file and writes a first entry. Each Log call
 * prefixes the message with the caller's type name, minus the namespace. Instance looks the logger
 * up by key and, if the lookup throws, builds, registers and opens a new one on the stored stream.
 * GetText reads the file back and then calls Init, which recreates the file, so the log starts
 * empty again.
 */
using System;
using System.Web;
using NSpring.Logging;
using System.IO;

namespace Fenlenor.QCenter
{
    public class Logger
    {
        private static Stream loggerStream;
        private static string loggerName;
        private static string defaultNamespace;
        private static string filefullpath;

        private Logger()
        {
        }

        public static void Init(string defaultNamespace, string path, string key)
        {
            loggerName = key;
            filefullpath = path;
            Logger.defaultNamespace = defaultNamespace;
            try
            {
                // A logger still registered under the key is closed, so that its file is released
                // and Instance makes a new logger on the stream below.
                ((NSpring.Logging.Loggers.StreamLogger)NSpring.Logging.Logger.GetLogger(key)).Close();
            }
            catch
            {
            }
            loggerStream = File.Create(path);
            Logger.Instance.Log("Logger Initialized");
        }

        public static void Log(Object type, String text)
        {
            VerifyInit();                
            Logger.Instance.Log(GetShortType(type) + "=>" + text);
        }

        public static void Log(Object type, System.Exception exception)
        {
            VerifyInit();               
            Logger.Instance.Log(GetShortType(type) + " => ", (object)exception);
        }

        private static void VerifyInit()
        {
            // Only Init sets defaultNamespace, so it stands in as the initialized flag; calling
            // Init with a null namespace leaves Log throwing.
            if (defaultNamespace == null)
            {
                throw new Exception("Logger Not Initialized");
            }
        }

        private static string GetShortType(Object type)
        {
            // Callers in static methods pass null for type.
            if (type == null)
            {
                return "<Static Function>";
            }
            // With namespace "Fenlenor.QCenter", type Fenlenor.QCenter.Forms.Main is logged as
            // "Forms.Main".
            return type.GetType().ToString().Replace(defaultNamespace + ".", "");
        }
        public static void Close()
        {
            Instance.Close();
        }
        public static void Open()
        {
            Instance.Open();
        }

        public static NSpring.Logging.Loggers.StreamLogger Instance
        {
            get
            {
                NSpring.Logging.Loggers.StreamLogger logger = null;
                try
                {
                    // Any exception from the lookup is treated as "no logger registered under this
                    // key".
                    logger = (NSpring.Logging.Loggers.StreamLogger)NSpring.Logging.Logger.GetLogger(loggerName);
                }
                catch
                {
                    logger = NSpring.Logging.Logger.CreateStreamLogger(loggerStream);
                    // The leading newline starts each entry on its own line.
                    logger.EventFormatter = new NSpring.Logging.EventFormatters.PatternEventFormatter("\n{ts}{z} [{ln:1w}] {msg}");
                    // With buffering off, entries are written as they are logged.
                    logger.IsBufferingEnabled = false;
                    logger.IsExceptionAutoFlushEnabled = true;
                    logger.IsStreamClosingEnabled = true;
                    logger.RegisterAs(loggerName);
                    logger.Open();
                }
                return logger;
            }
        }

        internal static string GetText()
        {
            // The logger is closed first to release the file so it can be opened here.
            Logger.Instance.Close();
            FileStream stream = File.Open(filefullpath, FileMode.Open);
            StreamReader reader = new StreamReader(stream);
            string txt = reader.ReadToEnd();
            reader.Close();
            Init(defaultNamespace, filefullpath, loggerName);
            return txt;
        }
    }
}
