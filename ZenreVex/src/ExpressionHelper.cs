/*
 * Evaluates a statistical formula string with NCalc and resolves its custom function calls against
 * per-filter stat data. Each evaluation builds a fresh, uncached expression and attaches a handler
 * that maps the function name and first argument, a filter id, to one stat field. The Try
 * overloads return null instead of throwing.
 */
using Common;
using ZenreVex.Common;
using ZenreVex.Database;
using ZenreVex.DataModel;
using ZenreVex.Model;
using NCalc;
using System;

namespace ZenreVex {
  public static class ExpressionHelper {
    public static object TryEvaluate(StatisticalExpression statisticalExpression, PsdStatMap psdStatMap) {
      // Wraps the map's data so both overloads share one evaluation path.
      return TryEvaluate(statisticalExpression, new GameTypeStatData() { FiltersData = psdStatMap.Data });
    }

    public static object TryEvaluate(StatisticalExpression statExpression, GameTypeStatData gameTypeStatData) {
      try {
        return Evaluate(statExpression, gameTypeStatData);
      } catch(Exception) {
        // Any failure, such as a parse error or an unknown filter id, yields null.
        return null;
      }
    }

    public static object Evaluate(StatisticalExpression statExpression, GameTypeStatData gameTypeStatData) {
      Expression expression = new Expression(statExpression.Value, EvaluateOptions.IgnoreCase | EvaluateOptions.NoCache);
      expression.EvaluateFunction += (name, args) => ParseStatFunc(name, args, gameTypeStatData);
      return expression.Evaluate();
    }

    private static void ParseStatFunc(string name, FunctionArgs args, GameTypeStatData gameTypeStatData) {
      if(args.Parameters.Length == 0) {
        return;
      }
      // Calls to "if" get no result here, so NCalc's built-in conditional handles them.
      if(name.ToLower() == "if") {
        return;
      }
      name = name.ToLower();
      // The first argument's parsed text is read as the filter id, so value(12) reads filter 12.
      var id = args.Parameters[0].ParsedExpression.ToString().ToInt();
      StatData statData = gameTypeStatData.GetStatData(id);
      if(statData == null) {
        // A valid filter id with no data counts as 0, while any other id throws.
        if(id.IsValidEntityId<Filter>()) {
          args.Result = 0;
          return;
        }
        throw new InvalidOperationException($"Filter with id = {id} doesn't exists");
      }
      switch(name) {
        case "value":
          args.Result = statData.StatValue.Value;
          break;
        case "cases":
          args.Result = statData.StatValue.Cases;
          break;
        case "opps":
          args.Result = statData.StatValue.Opps;
          break;
        case "vsherocases":
          args.Result = statData.VsHeroCases;
          break;
        case "vsheroopps":
          args.Result = statData.VsHeroOpps;
          break;
        case "wonhandcases":
          args.Result = statData.WonHandCases;
          break;
        case "wenttosdcases":
          args.Result = statData.WentToSdCases;
          break;
        case "wonhandatsdcases":
          args.Result = statData.WonHandAtSdCases;
          break;
        case "amountwon":
          args.Result = statData.AmountWon;
          break;
        case "actionprofit":
          args.Result = statData.ActionProfit;
          break;
        // Unknown names get no result here and are left to NCalc.
        default:
          return;
      }
    }
  }
}
