using Newtonsoft.Json;

namespace Common
{
    public static class JsonHelper
    {
        private static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
        {
            // Settings objects may point back at themselves (e.g. a singleton property); such a
            // loop is left out instead of failing the whole text.
            ReferenceLoopHandling = ReferenceLoopHandling.Ignore
        };

        /// <summary>
        /// The object as indented JSON, for logs and diagnostics.
        /// </summary>
        public static string Serialize(object obj)
        {
            return JsonConvert.SerializeObject(obj, Formatting.Indented, Settings);
        }
    }
}
