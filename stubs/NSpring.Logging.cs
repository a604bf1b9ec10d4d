// Stand-in for the NSpring.Logging library, which no package registry serves: only the members
// that Fenlenor.QCenter/src/Logger.cs calls, written from those calls.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

namespace NSpring.Logging
{
    /// <summary>
    /// A logger, and the registry of the loggers registered by name.
    /// </summary>
    public abstract class Logger
    {
        private static readonly Dictionary<string, Logger> s_registry = new Dictionary<string, Logger>();

        private string m_name;

        /// <summary>
        /// Throws when no logger is registered under the name.
        /// </summary>
        public static Logger GetLogger(string name)
        {
            lock (s_registry)
            {
                if (name == null || !s_registry.ContainsKey(name))
                {
                    throw new ArgumentException("No logger is registered as \"" + name + "\"");
                }
                return s_registry[name];
            }
        }

        public static Loggers.StreamLogger CreateStreamLogger(Stream stream)
        {
            return new Loggers.StreamLogger(stream);
        }

        public void RegisterAs(string name)
        {
            lock (s_registry)
            {
                s_registry[name] = this;
                m_name = name;
            }
        }

        protected void Unregister()
        {
            lock (s_registry)
            {
                if (m_name != null && s_registry.ContainsKey(m_name) && s_registry[m_name] == this)
                {
                    s_registry.Remove(m_name);
                }
                m_name = null;
            }
        }
    }
}

namespace NSpring.Logging.Loggers
{
    /// <summary>
    /// Writes each event to a stream as soon as it is logged; safe to call from several threads.
    /// </summary>
    public class StreamLogger : Logger
    {
        private readonly object m_lock = new object();
        private Stream m_stream;
        private bool m_open;

        public EventFormatters.PatternEventFormatter EventFormatter;
        public bool IsBufferingEnabled;
        public bool IsExceptionAutoFlushEnabled;
        public bool IsStreamClosingEnabled;

        public StreamLogger(Stream stream)
        {
            m_stream = stream;
        }

        public void Open()
        {
            lock (m_lock)
            {
                m_open = true;
            }
        }

        /// <summary>
        /// Closes the stream when IsStreamClosingEnabled and unregisters the logger.
        /// </summary>
        public void Close()
        {
            lock (m_lock)
            {
                m_open = false;
                if (IsStreamClosingEnabled)
                {
                    m_stream.Close();
                }
                Unregister();
            }
        }

        public void Log(string message)
        {
            Log(message, null);
        }

        public void Log(string message, object data)
        {
            lock (m_lock)
            {
                if (!m_open)
                {
                    throw new InvalidOperationException("The logger is not open");
                }
                byte[] bytes = Encoding.UTF8.GetBytes(EventFormatter.Format(DateTime.Now, "Info", message, data));
                m_stream.Write(bytes, 0, bytes.Length);
                m_stream.Flush();
            }
        }
    }
}

namespace NSpring.Logging.EventFormatters
{
    /// <summary>
    /// Fills a pattern's fields: {ts} the time stamp, {z} the time zone offset, {ln} the level's
    /// name ({ln:1w} cuts it to one character) and {msg} the message, followed by the data's text.
    /// </summary>
    public class PatternEventFormatter
    {
        private static readonly Regex s_field = new Regex(@"\{(\w+)(?::(\d+)w)?\}");
        private readonly string m_pattern;

        public PatternEventFormatter(string pattern)
        {
            m_pattern = pattern;
        }

        public string Format(DateTime time, string level, string message, object data)
        {
            return s_field.Replace(m_pattern, delegate(Match field)
            {
                string text;
                switch (field.Groups[1].Value)
                {
                    case "ts": text = time.ToString("yyyy-MM-dd HH:mm:ss.fff"); break;
                    case "z": text = time.ToString("zzz"); break;
                    case "ln": text = level; break;
                    case "msg": text = message + (data == null ? "" : data.ToString()); break;
                    default: return field.Value;
                }
                if (field.Groups[2].Success)
                {
                    text = text.Substring(0, Math.Min(text.Length, int.Parse(field.Groups[2].Value)));
                }
                return text;
            });
        }
    }
}
