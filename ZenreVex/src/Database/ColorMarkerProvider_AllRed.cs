/*
 * Implements the color marker provider by answering every lookup with a default-constructed marker
 * flagged true, while rejecting any attempt to set or read user markers.
 */
using ZenreVex.Model;
using ZenreVex.Poker;
using System;

namespace ZenreVex.Database
{
    public class ColorMarkerProvider_AllRed : IColorMarkersProvider
    {
        public void SetMarker(NicknameRoom player, ColorMarker marker)
        {
            throw new NotSupportedException();
        }

        public ColorMarkerResult GetMarker(NicknameRoom player, GameTypeOption gametypeToCheckReg)
        {
            // Ignores both the player and the game type, so every player gets the same result.
            return new ColorMarkerResult(new ColorMarker(), true);
        }

        public ColorMarker GetMarkerSetByUser(NicknameRoom player)
        {
            throw new NotSupportedException();
        }
    }
}
