/*
 * Stores the chosen language in its own settings file, read through the single instance I.
 */
using System;
using Common;
using Common.CompositeEvents;
using ProtoBuf;

namespace ZenreVex.Config
{
    /// <summary>
    /// The language of the program's text.
    /// </summary>
    [Serializable]
    [ProtoContract]
    public class ConfigLanguage : SingleFileObject<ConfigLanguage>
    {
        private static ConfigLanguage _i;

        /// <summary>
        /// Loaded when first read and shared after that.
        /// </summary>
        public static ConfigLanguage I => _i ?? (_i = new ConfigLanguage().Load());

        [ProtoMember(1)]
        public LanguageEnum Language;
    }
}
