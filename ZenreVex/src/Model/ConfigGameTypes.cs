using System;
using System.Collections.Generic;
using System.Linq;
using ProtoBuf;

namespace ZenreVex.Model
{
    /// <summary>
    /// The user's game type options, saved in their own settings file; the settings window's
    /// game types page edits them.
    /// </summary>
    [ProtoContract]
    [global::Common.Config]
    [global::Common.ViewModel(typeof(ZenreVex.Config.ConfigGameTypesViewModel))]
    public class ConfigGameTypes : global::Common.SingleFileObject<ConfigGameTypes>
    {
        private static ConfigGameTypes _i;

        /// <summary>
        /// Loaded from its file on first access.
        /// </summary>
        public static ConfigGameTypes I => _i ?? (_i = new ConfigGameTypes().Load());

        /// <summary>
        /// On a first start (and after a reset) one option of all games, limits, cash and
        /// tournaments, shown with the base HUD profile; saved options replace it.
        /// </summary>
        [ProtoMember(1, OverwriteList = true)]
        public List<GameTypeOption> GameTypes = new List<GameTypeOption> { new GameTypeOption { Id = 1, Name = "All games" } };

        /// <summary>
        /// Game types recently switched to in the HUD, latest first.
        /// </summary>
        [ProtoMember(2)]
        public List<GameTypeOption> PreviousGameTypesInHud = new List<GameTypeOption>();

        [ProtoMember(3)]
        public bool RequiresProfilesDialog;

        /// <summary>
        /// Highest id handed out so far, so options created before a save still get distinct ids.
        /// </summary>
        private int _lastIssuedId;

        public GameTypeOption FindGameType(int gameTypeOptionId)
        {
            return GameTypes.FirstOrDefault(x => x.Id == gameTypeOptionId);
        }

        public GameTypeOption GetGameTypeOrThrow(int gameTypeOptionId)
        {
            return FindGameType(gameTypeOptionId) ?? throw new InvalidOperationException($"Game type option with id = {gameTypeOptionId} doesn't exist");
        }

        /// <summary>
        /// The options directly under the given one.
        /// </summary>
        public IEnumerable<GameTypeOption> GetSubtypes(GameTypeOption gameTypeOption)
        {
            return GameTypes.Where(x => x.ParentId == gameTypeOption.Id && x.Id != gameTypeOption.Id);
        }

        /// <summary>
        /// A new option with an id no stored or earlier issued option has; the caller adds it to
        /// the list.
        /// </summary>
        public GameTypeOption NewGameTypeOptionUniqueId()
        {
            _lastIssuedId = Math.Max(_lastIssuedId, GameTypes.Count > 0 ? GameTypes.Max(x => x.Id) : 0) + 1;
            return new GameTypeOption { Id = _lastIssuedId };
        }
    }
}
