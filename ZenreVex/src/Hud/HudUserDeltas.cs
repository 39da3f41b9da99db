using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace ZenreVex.Hud
{
    /// <summary>
    /// The offsets the user dragged HUD elements by, in parts of the table's client area, kept for
    /// the program's run: an element of new hands and new tables with the same parameters is drawn
    /// moved by them. The HUD's views report their drags here.
    /// </summary>
    public static class HudUserDeltas
    {
        private static readonly List<HudUserDelta> Deltas = new List<HudUserDelta>();

        /// <summary>Adds a drag to the offset of the element.</summary>
        public static void OnMoved(HudDeltaParams pars, Point delta)
        {
            if (pars == null)
                return;

            lock (Deltas)
            {
                HudUserDelta known = Deltas.FirstOrDefault(x => x.Room == pars.Room && x.TableSize == pars.TableSize && x.SeatNmb == pars.SeatNmb
                                                                && x.ElementGuid == pars.ElementGuid && x.IsShownCards == pars.IsShownCards
                                                                && x.IsReplayer == pars.IsReplayer && Equals(x.GameType, pars.GameType));
                if (known == null)
                {
                    Deltas.Add(known = new HudUserDelta
                    {
                        Room = pars.Room, GameType = pars.GameType, TableSize = pars.TableSize, SeatNmb = pars.SeatNmb,
                        ElementGuid = pars.ElementGuid, IsReplayer = pars.IsReplayer, IsShownCards = pars.IsShownCards,
                    });
                }
                known.Delta = new Point(known.Delta.X + delta.X, known.Delta.Y + delta.Y);
            }
        }

        /// <summary>The offset of the element: the sum of the offsets that apply to it.</summary>
        public static Point GetDelta(HudDeltaParams pars)
        {
            lock (Deltas)
            {
                IEnumerable<HudUserDelta> hits = Deltas.Where(x => x.Hits(pars)).ToList();
                return new Point(hits.Sum(x => x.Delta.X), hits.Sum(x => x.Delta.Y));
            }
        }

        public static void Clear()
        {
            lock (Deltas)
                Deltas.Clear();
        }
    }
}
