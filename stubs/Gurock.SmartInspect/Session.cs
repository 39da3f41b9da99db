// Stand-in for Gurock SmartInspect (logging), which no registry serves: a named log channel that
// writes through its SmartInspect owner while Active.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;

namespace Gurock.SmartInspect
{
    public class Session
    {
        private readonly Dictionary<string, int> _counters = new Dictionary<string, int>();

        public Session(SmartInspect parent, string name)
        {
            Parent = parent;
            Name = name;
            Active = true;
        }

        public SmartInspect Parent { get; }

        public string Name { get; set; }

        public bool Active { get; set; }

        protected void Send(Level level, string title, string details = null)
        {
            // This stub checks only Active. SmartInspect's own session also sends nothing unless
            // its parent is enabled and the level reaches both the session's log level and the
            // parent's.
            if (Active)
                Parent.Write(level, Name, title, details);
        }

        public void LogVerbose(string title)
        {
            Send(Level.Verbose, title);
        }

        public void LogMessage(string title)
        {
            Send(Level.Message, title);
        }

        public void LogWarning(string title)
        {
            Send(Level.Warning, title);
        }

        public void LogError(string title)
        {
            Send(Level.Error, title);
        }

        public void LogException(string title, Exception ex)
        {
            Send(Level.Error, $"{title}: {ex?.GetType().Name}: {ex?.Message}", ex?.ToString());
        }

        public void LogString(string name, string value)
        {
            Send(Level.Message, $"{name} = \"{value}\"");
        }

        /// <summary>
        /// Logs the object's public fields and properties, one "name = value" line each.
        /// </summary>
        public void LogObject(string title, object instance)
        {
            if (instance == null || instance is string || instance.GetType().IsPrimitive)
            {
                Send(Level.Message, $"{title} = {instance}");
                return;
            }

            var details = new StringBuilder();
            foreach (FieldInfo field in instance.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
                details.Append(field.Name).Append(" = ").AppendLine(field.GetValue(instance)?.ToString());
            foreach (PropertyInfo property in instance.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (!property.CanRead || property.GetIndexParameters().Length > 0)
                    continue;
                object value;
                try
                {
                    value = property.GetValue(instance);
                }
                catch (TargetInvocationException e)
                {
                    value = "<" + e.InnerException?.GetType().Name + ">";
                }
                details.Append(property.Name).Append(" = ").AppendLine(value?.ToString());
            }

            Send(Level.Message, title, details.ToString());
        }

        public void LogSystem()
        {
            var details = new StringBuilder()
                .Append("OS = ").AppendLine(Environment.OSVersion.ToString())
                .Append("Runtime = ").AppendLine(Environment.Version.ToString())
                .Append("64-bit process = ").AppendLine(Environment.Is64BitProcess.ToString())
                .Append("Machine = ").AppendLine(Environment.MachineName)
                .Append("Processors = ").AppendLine(Environment.ProcessorCount.ToString())
                .Append("Directory = ").AppendLine(Environment.CurrentDirectory);
            Send(Level.Message, "System information", details.ToString());
        }

        public void EnterMethod(string methodName)
        {
            Send(Level.Debug, "Enter " + methodName);
        }

        public void LeaveMethod(string methodName)
        {
            Send(Level.Debug, "Leave " + methodName);
        }

        public void WatchInt(string name, int value)
        {
            Send(Level.Debug, $"Watch {name} = {value}");
        }

        public void WatchDouble(string name, double value)
        {
            Send(Level.Debug, $"Watch {name} = {value}");
        }

        public void IncCounter(string name)
        {
            int value;
            lock (_counters)
            {
                _counters.TryGetValue(name, out value);
                _counters[name] = ++value;
            }
            WatchInt(name, value);
        }

        /// <summary>
        /// Asks the viewer to clear everything shown so far; in a log file this stays as a marker.
        /// </summary>
        public void ClearAll()
        {
            Send(Level.Control, "Clear all");
        }
    }
}
