/*
 * Keeps the players list view state as a lazily loaded, file-backed singleton: the cash and
 * tournament filters, whether the list is expanded, and which mode is selected.
 */
using Common;
using System.Runtime.CompilerServices;
using ProtoBuf;

namespace ZenreVex.Database
{    [ProtoContract]
    public class ConfigPlayersList : SingleFileObject<ConfigPlayersList>
    {        private static ConfigPlayersList s_instance;        
        public static ConfigPlayersList I
        {            
            [MethodImpl( MethodImplOptions.NoInlining )]
            get
            {                
                return s_instance ?? (s_instance = new ConfigPlayersList().Load());
            }
        }

        [ProtoMember( 1 )]
        public PlayersCashFilter PlayersCashFilter;

        [ProtoMember( 2 )]
        public PlayersTournametnsFilter PlayersTournamentsFilter;

        /// <summary>
        /// IsRequired makes protobuf-net write false too, instead of leaving out the default.
        /// </summary>
        [ProtoMember( 3, IsRequired = true )]
        public bool IsExpanded;

        [ProtoMember( 4 )]
        public bool? IsCashSelected;
    }
}
