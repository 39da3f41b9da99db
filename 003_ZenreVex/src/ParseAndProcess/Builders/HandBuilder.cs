using Common;
using Field.Utils;
using ZenreVex.Common;
using ZenreVex.Helpers;
using ZenreVex.ParseAndProcess.Entities;
using ZenreVex.ParseAndProcess.Entities.ParseParts;
using ZenreVex.ParseAndProcess.Fluent;
using ZenreVex.Poker;
using ZenreVex.Repository.ProviderRepository;
using PocketHandCards;
using ZenreVex.ParseAndProcess.NeuralNetworkParse;
using ZenreVex.ParseAndProcess.Processors;
using ZenreVex.PlayerScanner;
using ZenreVex.Repository;
using Contract = System.Diagnostics.Contracts.Contract;
using ZenreVex.Common.LogSessions;

namespace ZenreVex.ParseAndProcess.Builders
{
    public class HandBuilder
    {


    }
}
