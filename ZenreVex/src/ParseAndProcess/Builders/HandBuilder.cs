/*
 * Declares a public builder class with no fields, methods or constructors, so it holds no state
 * and performs no work on its own.
 */
using Common;
using ZenreVex.Common;
using ZenreVex.ParseAndProcess.Entities;
using ZenreVex.ParseAndProcess.Entities.ParseParts;
using ZenreVex.ParseAndProcess.Fluent;
using ZenreVex.Poker;
using ZenreVex.ParseAndProcess.Processors;
using Contract = System.Diagnostics.Contracts.Contract;
using static ZenreVex.Common.LogSessions;

namespace ZenreVex.ParseAndProcess.Builders
{
    public class HandBuilder
    {


    }
}
