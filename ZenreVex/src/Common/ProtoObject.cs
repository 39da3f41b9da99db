/*
 * Defines data types that protobuf-net serializes. ProtoObject is an empty base whose ProtoInclude
 * tags let the listed subclasses be written and read back through a base reference.
 * SerializableThickness stores four edge values as serializable fields and converts them to a WPF
 * Thickness. TableSize holds a row and column count and compares them by value.
 */
using System;
using System.Linq;
using System.Windows;
using ZenreVex.Model;
using ProtoBuf;
using ProtoBuf.Meta;

#pragma warning disable 1591

// ReSharper disable once CheckNamespace
namespace ZenreVex.Common
{
    /// <summary>
    /// Each ProtoInclude number marks which subtype is stored in the serialized data, so existing
    /// numbers must keep their types or stored data would deserialize as the wrong class.
    /// </summary>
    [Serializable]
    [ProtoContract]
    [ProtoInclude(101, typeof(TextCellContent))]
    [ProtoInclude(102, typeof(StatsTable))]
    [ProtoInclude(103, typeof(StatPageItem))]
    [ProtoInclude(105, typeof(StatCellContent))]
    [ProtoInclude(106, typeof(NotesContainer))]
    [ProtoInclude(107, typeof(MultiEntity))]
    [ProtoInclude(108, typeof(HandsContainer))]
    [ProtoInclude(109, typeof(PreflopDiagramOptions))]
    [ProtoInclude(110, typeof(Popup))]
    [ProtoInclude(111, typeof(PostflopDiagramCellContent))]
    [ProtoInclude(112, typeof(HandStrengthCardCell))]
    [ProtoInclude(113, typeof(HandStrengthCardOperator))]
    [ProtoInclude(114, typeof(HandStrengthCard))]
    [ProtoInclude(115, typeof(NotesIconCellContent))]
    [ProtoInclude(116, typeof(BadgeCellContent))]
    [ProtoInclude(117, typeof(HandsCounterCellContent))]
    [ProtoInclude(118, typeof(SystemStatCellContent))]
    public class ProtoObject
    {
    }

    [Serializable]
    [ProtoContract]
    public partial class SerializableThickness
    {
        [ProtoMember(1)]
        public double Left;

        [ProtoMember(2)]
        public double Top;

        [ProtoMember(3)]
        public double Right;

        [ProtoMember(4)]
        public double Bottom;

        public SerializableThickness()
        {
        }

        /// <summary>
        /// Passes the same value for all four edges.
        /// </summary>
        public SerializableThickness(double edge) : this(edge, edge, edge, edge)
        {
        }

        public double MaxEdgeValue()
        {
            // Picks the largest of the four edges; for example, edges 1, 4, 2, 3 give 4.
            return Math.Max(Math.Max(Left, Top), Math.Max(Right, Bottom));
        }

        public Thickness ToThickness()
        {
            return new Thickness(Left, Top, Right, Bottom);
        }

        public bool IsDefault()
        {
            // Exact comparison, so only all four edges at zero count as default.
            return Left == 0 && Top == 0 && Right == 0 && Bottom == 0;
        }

        public override string ToString()
        {
            // Uses the current culture, so a culture with a comma decimal separator makes the edge
            // values hard to tell apart.
            return string.Format("{0},{1},{2},{3}", Left, Top, Right, Bottom);
        }
    }

    [Serializable]
    [ProtoContract]
    public class TableSize : IEquatable<TableSize>
    {
        private int rows;

        private int columns;
        [ProtoMember(1)]
        public int Rows { get => rows; set => rows = value; }
        [ProtoMember(2)]
        public int Columns { get => columns; set => columns = value; }

        /// <summary>
        /// A null argument yields false; otherwise equal only when both counts match.
        /// </summary>
        public bool Equals(TableSize other)
        {
            return other != null && other.Rows == Rows && other.Columns == Columns;
        }
    }
}
