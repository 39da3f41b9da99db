/*
 * Pairs a nickname with a list of integer filter entries, both set once by the constructor.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace ZenreVex
{
  public class PlayersHitedFilters
  {
    public string Nickname;
    public List<int> HitedFilters;

    [MethodImpl(MethodImplOptions.NoInlining)]
    public PlayersHitedFilters(string nickname, List<int> hitedFilters)
    {
      this.HitedFilters = new List<int>();
      this.Nickname = nickname;
      // Stores the caller's list itself, so null stays null and later edits show through both
      // references.
      this.HitedFilters = hitedFilters;
    }
  }
}
