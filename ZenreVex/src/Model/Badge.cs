using Common;
using ProtoBuf;
using ZenreVex.Common;
using ZenreVex.Config;

namespace ZenreVex.Model
{
    /// <summary>
    /// Saved badge: a small text or image shown on a player while its StatisticalExpression holds.
    /// </summary>
    [ProtoContract]
    public class Badge : MultiEntity
    {
        [ProtoMember(1)]
        public StatisticalExpression StatisticalExpression;

        /// <summary>
        /// True for a text badge; otherwise the image ImageFileName is shown.
        /// </summary>
        [ProtoMember(2)]
        public bool IsText;

        [ProtoMember(3)]
        public string Text;

        /// <summary>
        /// Bare file name of the image under the images folder.
        /// </summary>
        [ProtoMember(4)]
        public string ImageFileName;

        [ProtoMember(5)]
        public string Background;

        [ProtoMember(6)]
        public BorderOptions Border;

        [ProtoMember(7)]
        public FontOptions FontOptions;

        public string ImageFilePath => Directories.Images + "\\" + ImageFileName;
    }
}
