/*
 * A protobuf-serialized cell that counts the hands a filter has seen for a player; it holds the
 * filter's id, font options and centered alignment, and offers that filter id for import.
 */
using System.Collections.Generic;
using System.Windows;
using ProtoBuf;
using ZenreVex.Common;
using ZenreVex.Model.Interfaces;

namespace ZenreVex.Model
{
    /// <summary>
    /// Cell showing how many hands of the player a filter has seen.
    /// </summary>
    [ProtoContract]
    public class HandsCounterCellContent : ProtoObject, IFilterContainer, IHasFiltersToImport
    {
        [ProtoMember(1)]
        public int FilterId { get; set; }

        [ProtoMember(2)]
        public Templatable<FontOptions> TemplatableFontOptions;

        [ProtoMember(3, IsRequired = true)]
        public HorizontalAlignment HorizontalAlignment = HorizontalAlignment.Center;

        [ProtoMember(4, IsRequired = true)]
        public VerticalAlignment VerticalAlignment = VerticalAlignment.Center;

        public IEnumerable<int> GetFiltersToImport(bool includeAssignedPopups = true)
        {
            // A FilterId of 0 yields nothing, so an unset filter is never offered for import.
            if (FilterId != 0)
                yield return FilterId;
        }
    }
}
