// Stand-in for Gurock SmartInspect (logging), which no registry serves: collects grouped
// key/value lines for a log entry.
using System.Text;

namespace Gurock.SmartInspect
{
    public class InspectorViewerContext
    {
        private readonly StringBuilder _text = new StringBuilder();

        public void StartGroup(string group)
        {
            _text.Append('[').Append(group).AppendLine("]");
        }

        public void AppendKeyValue(string key, object value)
        {
            _text.Append(key).Append('=').AppendLine(value?.ToString());
        }

        public void AppendLine(string line)
        {
            _text.AppendLine(line);
        }

        public override string ToString()
        {
            return _text.ToString();
        }
    }
}
