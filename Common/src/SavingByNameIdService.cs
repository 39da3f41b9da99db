using System.IO;
using System.Linq;

namespace Common
{
    /// <summary>
    /// File names of saved entities: the name for the reader, then the id in brackets, which keeps
    /// entities of the same name apart, e.g. "Fold to 3bet[12].filter".
    /// </summary>
    public static class SavingByNameIdService
    {
        public static string GetFileName(string name, int id, string extension)
        {
            // Characters a file name can't hold, and both path separators, become '_'.
            char[] invalid = Path.GetInvalidFileNameChars().Concat(new[] { '\\', '/' }).ToArray();
            string safeName = new string((name ?? string.Empty).Select(c => invalid.Contains(c) ? '_' : c).ToArray());

            return $"{safeName}[{id}]{extension}";
        }
    }
}
