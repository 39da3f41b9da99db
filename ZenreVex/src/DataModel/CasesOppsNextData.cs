/*
 * Accumulates case and opportunity counts, profit and nested next-action statistics, and turns raw
 * counters into percentages. CasesOppsNextData merges another record into itself through AddData.
 * Clone sends a fresh object through that same AddData path, so copying and merging stay
 * consistent.
 */
using System.Runtime.CompilerServices;
using ProtoBuf;
using Common;

namespace ZenreVex.DataModel
{
  [ProtoContract]
  public class CasesOppsNextData : ICloneable<CasesOppsNextData>
  {
    [ProtoMember(1)]
    public byte Id;

    [ProtoMember(2)]
    public CasesOpps CaseOpps;

    [ProtoMember(3)]
    public NextHerosActionsStatData NextHerosAction;

    [ProtoMember(4)]
    public double ActionProfit;

    public double ActionProfitAverage
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        // Gives profit per case, e.g. 30.0 profit over 4 cases gives 7.5.
        return ActionProfit / CaseOpps.Cases;
      }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public NextHerosActionsStatData GetOrCreateNextAction()
    {
      if (NextHerosAction == null)
        NextHerosAction = new NextHerosActionsStatData();
      return NextHerosAction;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public CasesOppsNextData AddData(CasesOppsNextData data)
    {
      CaseOpps.Cases += data.CaseOpps.Cases;
      CaseOpps.Opps += data.CaseOpps.Opps;
      if (data.NextHerosAction != null)
      {
        // Clones rather than storing the incoming object, so the two records do not share one
        // next-action instance.
        if (NextHerosAction == null)
          NextHerosAction = data.NextHerosAction.Clone();
        else
          NextHerosAction.AddData(data.NextHerosAction);
      }
      ActionProfit += data.ActionProfit;
      return this;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public CasesOppsNextData Clone()
    {
      // Id is set here because AddData never merges Id; every other field comes from adding this
      // record onto a fresh object.
      return new CasesOppsNextData()
      {
        Id = Id
      }.AddData(this);
    }
  }

  public class BaseStats
  {
    public int Hands;
    public int VpipCases;
    public int PfrCases;
    public int VpipOpps;
    public int LimpCases;
    public int LimpOpps;

    public double Vpip
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        // Returns 0 when there are no cases; e.g. 15 cases over 60 opportunities gives 25.0.
        return VpipCases <= 0 ? 0.0 : VpipCases * 100.0 / VpipOpps;
      }
    }

    public double Pfr
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        // Uses VpipOpps as its denominator, the same one Vpip uses.
        return PfrCases <= 0 ? 0.0 : PfrCases * 100.0 / VpipOpps;
      }
    }

    public double Limp
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        return LimpCases <= 0 ? 0.0 : LimpCases * 100.0 / LimpOpps;
      }
    }
  }
}
