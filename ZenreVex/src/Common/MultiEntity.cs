/*
 * Serves as the protobuf-net base class for editable entities. Each ProtoInclude tag lets a
 * serialized stream recreate the concrete subtype, while tags 1 to 8 carry the shared fields. Tag
 * numbers are part of the stored format, so changing or reusing one breaks reading existing data,
 * and include tags must not clash with member tags.
 */
using System;
using Common;
using ProtoBuf;

namespace ZenreVex.Common
{
    [ProtoContract]
    [ProtoInclude(10, typeof(Model.Filter))]
    [ProtoInclude(11, typeof(Model.FilterGroup))]
    [ProtoInclude(12, typeof(Model.StatPage))]
    [ProtoInclude(13, typeof(Model.HudProfile))]
    [ProtoInclude(14, typeof(Model.PopupProfile))]
    [ProtoInclude(15, typeof(Model.PlayerTypeProfile))]
    [ProtoInclude(16, typeof(Model.TemplatedBorder))]
    [ProtoInclude(17, typeof(Model.TemplatedBackground))]
    [ProtoInclude(18, typeof(Model.TemplatedFont))]
    [ProtoInclude(19, typeof(Model.Template<BorderOptions>))]
    [ProtoInclude(20, typeof(Model.Template<FontOptions>))]
    [ProtoInclude(21, typeof(Model.Template<Model.CellBackground>))]
    [ProtoInclude(22, typeof(Model.ExpressionStat))]
    [ProtoInclude(23, typeof(Model.Badge))]
    [ProtoInclude(24, typeof(RangeResearch.RangeReport))]
    [ProtoInclude(25, typeof(Model.PlayerAlias))]
    [Serializable]
    public class MultiEntity : ProtoObject, IComparable<MultiEntity>, IHasId
    {
        #region Properties

        private int _id;

        [ProtoMember(1)]
        public int Id
        {
            get => _id;
            set => _id = value;
        }

        private string _name;

        [ProtoMember(2)]
        public string Name
        {
            get => _name;
            set => _name = value;
        }

        private bool _isBase;

        [ProtoMember(3)]
        public bool IsBase
        {
            get => _isBase;
            set => _isBase = value;
        }

        private string _description;

        [ProtoMember(4)]
        public string Description
        {
            get => _description;
            set => _description = value;
        }

        [ProtoMember(5)]
        public string PackId;

        [ProtoMember(6)]
        public string PackName;

        [ProtoMember(7)]
        public bool IsHiddenInEditor;

        [ProtoMember(8)]
        public bool ShouldBeRemovedIfNotPurchased;

        /// <summary>
        /// An entity counts as locked whenever it carries a non-blank pack id; a whitespace-only id
        /// counts as none.
        /// </summary>
        public bool IsLocked => !string.IsNullOrWhiteSpace(PackId);
        #endregion

        #region Interface Implementations

        /// <summary>
        /// Null sorts before any entity; names compare ordinally and case-sensitively, so "Zeta"
        /// precedes "alpha".
        /// </summary>
        public int CompareTo(MultiEntity other)
        {
            if (other == null)
            {
                return 1;
            }

            return string.Compare(Name, other.Name, StringComparison.Ordinal);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Returns Name as it is, including null when no name is set.
        /// </summary>
        public override string ToString()
        {
            return Name;
        }

        #endregion

        #region General

        private string _pathDirectory;

        /// <summary>
        /// Has no ProtoMember tag, so protobuf-net neither writes nor reads it.
        /// </summary>
        public string PathDirectory
        {
            get => _pathDirectory;
            set => _pathDirectory = value;
        }

        #endregion
    }
}
