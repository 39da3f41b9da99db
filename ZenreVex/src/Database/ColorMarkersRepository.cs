using System.Collections.Generic;
using Common;
using ProtoBuf;
using ZenreVex.Model;
using ZenreVex.Poker;

namespace ZenreVex.Database
{
    /// <summary>
    /// The colour markers the user set on players, kept in memory and stored whole in
    /// large_objects.
    /// </summary>
    public class ColorMarkersRepository
    {
        private const string Key = "color_markers";

        private readonly object _sync = new object();
        private Dictionary<NicknameRoom, ColorMarker> _markers = new Dictionary<NicknameRoom, ColorMarker>();

        [ProtoContract]
        private class StoredMarkers
        {
            [ProtoMember(1)]
            public Dictionary<NicknameRoom, ColorMarker> Markers = new Dictionary<NicknameRoom, ColorMarker>();
        }

        public void LoadAll()
        {
            var bytes = LargeObjectsTableHelper.Load(Key);
            var markers = bytes == null ? new Dictionary<NicknameRoom, ColorMarker>() : ProtoHelper.Deserialize<StoredMarkers>(bytes).Markers;

            lock (_sync)
                _markers = markers;
        }

        /// <summary>
        /// The player's marker, or null when none is set.
        /// </summary>
        public ColorMarker Get(NicknameRoom player)
        {
            lock (_sync)
                return _markers.TryGetValue(player, out var marker) ? marker : null;
        }

        /// <summary>
        /// Sets the player's marker (null takes it away) and stores all markers.
        /// </summary>
        public void Set(NicknameRoom player, ColorMarker marker)
        {
            byte[] bytes;
            lock (_sync)
            {
                if (marker == null)
                    _markers.Remove(player);
                else
                    _markers[player] = marker;

                bytes = ProtoHelper.SerializeToBytes(new StoredMarkers { Markers = _markers });
            }

            LargeObjectsTableHelper.Save(Key, bytes);
        }
    }
}
