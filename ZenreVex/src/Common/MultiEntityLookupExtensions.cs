using System;

namespace ZenreVex.Common
{
    public static class MultiEntityLookupExtensions
    {
        /// <summary>
        /// The saved entity of the id; an id that names none is an error.
        /// </summary>
        public static T GetEntityOrThrow<T>(this int id) where T : MultiEntity
        {
            return id.GetEntity<T>() ?? throw new InvalidOperationException($"No {typeof(T).Name} with id {id}");
        }
    }
}
