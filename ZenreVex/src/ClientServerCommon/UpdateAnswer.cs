using ProtoBuf;

namespace ClientServerCommon
{
    /// <summary>
    /// The installer of the newest version and the name to save it under; no installer when the
    /// server has none to give.
    /// </summary>
    [ProtoContract]
    public class UpdateAnswer
    {
        [ProtoMember(1)]
        public string FileName;

        [ProtoMember(2)]
        public byte[] Installer;
    }
}
