using System;
using System.Collections.Generic;
using System.Linq;
using ZenreVex.Poker;

namespace ZenreVex.DataView
{
    /// <summary>
    /// Tells the views of one player about changes of one of his data (a stat, a badge...), so
    /// only the views showing that data are updated. A subscription with no game type hears the
    /// changes of every game type.
    /// </summary>
    public class PlayerDataEventAggregator<T>
    {
        private class Subscription
        {
            public int Id;
            public NicknameRoom Player;
            public GameType GameType;
            public Action<T> Action;
        }

        private readonly List<Subscription> subscriptions = new List<Subscription>();

        public void Subscribe(int id, NicknameRoom player, GameType gameType, Action<T> action)
        {
            lock (subscriptions)
                subscriptions.Add(new Subscription { Id = id, Player = player, GameType = gameType, Action = action });
        }

        public void Unsubscribe(Action<T> action)
        {
            lock (subscriptions)
                subscriptions.RemoveAll(x => x.Action == action);
        }

        /// <summary>
        /// Calls the subscribers of this player and data id whose game type is the given one (or
        /// who gave none).
        /// </summary>
        public void OnDataChanged(NicknameRoom player, int id, GameType gameType, T data)
        {
            List<Subscription> toCall;
            lock (subscriptions)
            {
                toCall = subscriptions
                    .Where(x => x.Id == id && x.Player.Equals(player) && (x.GameType == null || gameType == null || ReferenceEquals(x.GameType, gameType)))
                    .ToList();
            }

            foreach (var subscription in toCall)
                subscription.Action(data);
        }
    }

    /// <summary>
    /// A PlayerDataEventAggregator whose changes carry no data.
    /// </summary>
    public class PlayerDataEventAggregator
    {
        private readonly PlayerDataEventAggregator<object> aggregator = new PlayerDataEventAggregator<object>();
        private readonly Dictionary<Action, Action<object>> actions = new Dictionary<Action, Action<object>>();

        public void Subscribe(int id, NicknameRoom player, GameType gameType, Action action)
        {
            Action<object> wrapped = _ => action();
            lock (actions)
                actions[action] = wrapped;
            aggregator.Subscribe(id, player, gameType, wrapped);
        }

        public void Unsubscribe(Action action)
        {
            Action<object> wrapped;
            lock (actions)
            {
                if (!actions.TryGetValue(action, out wrapped))
                    return;
                actions.Remove(action);
            }
            aggregator.Unsubscribe(wrapped);
        }

        public void OnDataChanged(NicknameRoom player, int id, GameType gameType)
        {
            aggregator.OnDataChanged(player, id, gameType, null);
        }
    }
}
