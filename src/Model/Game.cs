/*
 * Defines the serializable IXS game state and the extra settings that can travel with it. Game
 * keeps the player dictionary, turn and round bookkeeping, the landscape tiles, the advance action
 * lists and the active round description, and offers lookups that walk PlayerOrder or rotate
 * PlayerGuidsSorted. ValueCopy builds a separate copy through the copy routines of MetaGameInfos,
 * Player, RoundStat, ActiveRoundDescription and LandscapeTile, and ValidateGameTilesIdentical
 * compares two games tile by tile.
 */
using System;
using System.Collections.Generic;
using garvoVo.BaseLogic.BaseController;
using garvoVo.BaseLogic.BaseModel;
using garvoVo.BaseLogic.Tools;
using garvoVo.Logic.Base.garvoVoMessaging;
using garvoVo.Logic.IXS.Model.Actions;
using System.Linq;

namespace garvoVo.Logic.IXS.Model
{
    #region additional game data

    /// <summary>
    /// Carries RandomSeed, Wanderer, a list of scoring tile ids and the two async AI flags; Game
    /// has properties of the same names for all of them except ScoringTiles.
    /// </summary>
    [Serializable()]
    public class IXSAdditionalData : IAdditionalGameData
    {
        public int RandomSeed { get; set; }
        public bool Wanderer { get; set; }
        public List<int> ScoringTiles { get; set; }
        public bool AsyncAIPriceing { get; set; }
        public bool AsyncAIConstruction { get; set; }
    }

    #endregion

    [Serializable()]
    public class Game : IBaseGame<Game, Player, Statistics>
    {
        public Guid TIdPre { get; set; }
        public Guid TIdPost { get; set; }
        public MetaGameInfos MetaGameInfos { get; set; }
        public NetworkGameInfos NetworkGameInfos { get; set; }
        public Guid Id { get; set; }
        public List<TurnStep> TurnSteps { get; set; }
        public List<garvoVoMessageBase> GameSteps { get; set; }
        public Guid CurrentPlayer { get; set; }
        public List<IXSActionBase> UndoActions { get; set; }
        public List<Guid> AwaitingInputFromPlayers { get; set; }
        public List<Guid> AwaitingEndTurnFromPlayers { get; set; }
        public Guid PlayerOneID { get; set; }
        public Guid PlayerTwoID { get; set; }
        public List<Guid> PlayerGuidsSorted { get; set; }

        /// <summary>
        /// Empty body: the game is left exactly as it is.
        /// </summary>
        public void StripGameForSending()
        {
            
        }

        /// <summary>
        /// Returns a new list holding the entries of TurnSteps, so a caller may add or remove steps
        /// without changing TurnSteps itself.
        /// </summary>
        public List<TurnStep> GetAllTurnSteps()
        {
            var allSteps = new List<TurnStep>();
            allSteps.AddRange(TurnSteps);
            return allSteps;
        }


        /// <summary>
        /// Builds a new dictionary on each call, keyed by the same player ids, with each Player
        /// seen as IBasePlayerBase.
        /// </summary>
        public Dictionary<Guid, IBasePlayerBase> BasePlayersDict()
        {
            return Players.ToDictionary(pair => pair.Key, pair => (IBasePlayerBase)pair.Value);
        }
        public Game PreviousState { get; set; }

        public Dictionary<Guid, Player> Players { get; set; }


        public int CurrentRoundIndex { get; set; }
        public List<List<int>> Rounds { get; set; }
        public List<RoundStat> RoundStats { get; set; }
        public List<RoundScoring> RoundScorings { get; set; }

        public List<Guid> PlayerOrder { get; set; }

        public List<LandscapeTile> LandscapeTiles { get; set; }
        public List<int> UnplacedTiles { get; set; }

        public List<AdvanceTechAction> WarriorAdvanceActions { get; set; }
        public List<AdvanceTechAction> HeroldAdvanceActions { get; set; }
        public List<AdvanceTechAction> MerchantAdvanceActions { get; set; }

        public ActiveRoundDescription RoundDescription { get; set; }

        public GamePhase GamePhase { get; set; }

        public CoreClrRandom RandGenerator { get; set; }

        public bool Wanderer { get; set; }

        public int NextRegionId { get; set; }

        public int RandomSeed { get; set; }

        public bool Copy { get; set; }

        public bool StopContinuing { get; set; }

        public bool AsyncAIPriceing { get; set; }
        public bool AsyncAIConstruction { get; set; }

        /// <summary>
        /// Only the two awaiting lists are created here; every other collection stays null until it
        /// is set or filled by ValueCopy.
        /// </summary>
        public Game()
        {
            AwaitingEndTurnFromPlayers = new List<Guid>();
            AwaitingInputFromPlayers = new List<Guid>();
        }

        public Game(Game other)
        {
            other.ValueCopy(this);
        }

        /// <summary>
        /// Returns the first id in AwaitingInputFromPlayers whose player is not AI. When all
        /// awaiting players are AI, the first awaiting id is returned only if includeai is set;
        /// otherwise, or when nobody is awaited, Guid.Empty. Every id checked must be a key in
        /// Players, or the indexer throws. Example: awaiting [AI1, Human2] gives Human2 either way.
        /// </summary>
        public Guid GetNextAwaitingId(bool includeai)
        {
            foreach (var id in AwaitingInputFromPlayers)
            {
                if (!Players[id].IsAI)
                {
                    return id;
                }
            }
            if (includeai && AwaitingInputFromPlayers.Count > 0)
                return AwaitingInputFromPlayers[0];
            
            return Guid.Empty;
        }


        

        /// <summary>
        /// Gives the player after currentId in PlayerOrder, or Guid.Empty when currentId is last.
        /// An id not in the list yields index -1 + 1 = 0, so the first player is returned. Example:
        /// order [A, B, C] gives C for B and Guid.Empty for C.
        /// </summary>
        public Guid GetNextPlayerInOrder(Guid currentId)
        {
            var pos = PlayerOrder.IndexOf(currentId) + 1;
            if (pos == PlayerOrder.Count)
            {
                return Guid.Empty;
            }
            return PlayerOrder[pos];
        }


        /// <summary>
        /// Rotates PlayerGuidsSorted so it starts just after currentId and wraps round, putting
        /// currentId last. Example: [A, B, C, D] with B gives pos 2 and [C, D, A, B]; with D pos is
        /// 4, which resets to 0 and gives [A, B, C, D]. An unknown id also gives pos 0.
        /// </summary>
        public List<Guid> GetNextPlayerOrder(Guid currentId)
        {
            var playerOrder = new List<Guid>();

            var pos = PlayerGuidsSorted.IndexOf(currentId) + 1;
            if (pos == PlayerGuidsSorted.Count)
            {
                pos = 0;
            }

            for (int i = pos; i < PlayerGuidsSorted.Count; i++)
            {
                playerOrder.Add(PlayerGuidsSorted[i]);
            }
            for (int i = 0; i < pos; i++)
            {
                playerOrder.Add(PlayerGuidsSorted[i]);
            }

            return playerOrder;
        }

        /// <summary>
        /// Rotates PlayerGuidsSorted so it starts at the player before currentId. Example: [A, B,
        /// C, D] with C gives pos 1 and [B, C, D, A]; with A pos is -1, which wraps to 3 and gives
        /// [D, A, B, C]. An unknown id gives -2, which also wraps to the last index.
        /// </summary>
        public List<Guid> GetPriorPlayerOrder(Guid currentId)
        {
            var playerOrder = new List<Guid>();

            var pos = PlayerGuidsSorted.IndexOf(currentId) - 1;
            if (pos < 0)
            {
                pos = PlayerGuidsSorted.Count - 1;
            }

            for (int i = pos; i < PlayerGuidsSorted.Count; i++)
            {
                playerOrder.Add(PlayerGuidsSorted[i]);
            }
            for (int i = 0; i < pos; i++)
            {
                playerOrder.Add(PlayerGuidsSorted[i]);
            }

            return playerOrder;
        }

        /// <summary>
        /// Writes this game's state into game and marks it as a copy. Fields not assigned here,
        /// such as TurnSteps, GameSteps, CurrentPlayer, PreviousState and the TId values, keep
        /// whatever game already holds.
        /// </summary>
        public void ValueCopy(Game game)
        {
            game.Copy = true;

            if (game.MetaGameInfos == null)
            {
                game.MetaGameInfos = new MetaGameInfos(MetaGameInfos);
            }
            else
            {
                MetaGameInfos.ValueCopy(game.MetaGameInfos);
            }

            game.MetaGameInfos.GameType = GameType.IXS;

            // The dictionary is created fresh, so each source player becomes a new Player built by
            // the Player copy constructor.
            game.Players = new Dictionary<Guid, Player>();
            foreach (var pair in Players)
            {
                if (game.Players.ContainsKey(pair.Key))
                {
                    pair.Value.ValueCopy(game.Players[pair.Key]);
                    continue;
                }

                game.Players[pair.Key] = new Player(pair.Value);
            }

            game.AwaitingInputFromPlayers = new List<Guid>(AwaitingInputFromPlayers);
            game.AwaitingEndTurnFromPlayers = new List<Guid>(AwaitingEndTurnFromPlayers);
            game.GamePhase = GamePhase;
            game.Id = Id;
            // NetworkGameInfos and RandGenerator are assigned as they are, not rebuilt like the
            // lists around them.
            game.NetworkGameInfos = NetworkGameInfos;
            game.PlayerOneID = PlayerOneID;
            game.PlayerTwoID = PlayerTwoID;
            game.RandGenerator = RandGenerator;
            game.RandomSeed = RandomSeed;
         
            if (game.PlayerGuidsSorted == null)
            {
                game.PlayerGuidsSorted = new List<Guid>(PlayerGuidsSorted);
            }
            else
            {
                game.PlayerGuidsSorted = new List<Guid>();
                game.PlayerGuidsSorted.AddRange(PlayerGuidsSorted);
            }

            if (game.PlayerOrder == null)
            {
                game.PlayerOrder = new List<Guid>(PlayerOrder);
            }
            else
            {
                // An existing PlayerOrder list on the target is emptied and refilled in place,
                // whereas PlayerGuidsSorted gets a new list in both branches.
                game.PlayerOrder.Clear();
                game.PlayerOrder.AddRange(PlayerOrder);
            }

            // Rounds and RoundStats are built only when the target has none; a target that already
            // holds them keeps its own lists.
            if(game.Rounds == null)
            {
                game.Rounds = new List<List<int>>();
                for(int i=0; i < Rounds.Count; i++)
                {
                    game.Rounds.Add(new List<int>(Rounds[i]));                                                  
                }
            }

            if (game.RoundStats == null)
            {
                game.RoundStats = new List<RoundStat>();
                for (int i = 0; i < RoundStats.Count; i++)
                {
                    game.RoundStats.Add(new RoundStat(RoundStats[i]));
                }
            }

            if (game.RoundDescription == null)
            {
                game.RoundDescription = new ActiveRoundDescription(RoundDescription);
            }
            else
            {
                RoundDescription.ValueCopy(game.RoundDescription);
            }

            // RoundScorings, the three advance action lists and UndoActions get new lists filled
            // from the source lists, while each landscape tile is rebuilt through its copy
            // constructor.
            game.RoundScorings = new List<RoundScoring>(RoundScorings);

            game.LandscapeTiles = new List<LandscapeTile>();
            foreach (var tile in LandscapeTiles)
            {
                game.LandscapeTiles.Add(new LandscapeTile(tile));
            }

            game.UnplacedTiles = new List<int>(UnplacedTiles);
         
            game.WarriorAdvanceActions = new List<AdvanceTechAction>(WarriorAdvanceActions);
            game.HeroldAdvanceActions = new List<AdvanceTechAction>(HeroldAdvanceActions);
            game.MerchantAdvanceActions = new List<AdvanceTechAction>(MerchantAdvanceActions);

            game.Wanderer = Wanderer;

            game.NextRegionId = NextRegionId;

            game.UndoActions = new List<IXSActionBase>(UndoActions);
            game.CurrentRoundIndex = CurrentRoundIndex;

            game.StopContinuing = StopContinuing;
        }

        /// <summary>
        /// Compares tiles by index with LandscapeTile.TilesIdentical and throws a plain Exception
        /// at the first difference. Only the first LandscapeTiles.Count entries of other are
        /// checked, and other must have at least that many.
        /// </summary>
        public void ValidateGameTilesIdentical(Game other)
        {
            for (int i = 0; i < LandscapeTiles.Count; i++)
            {
                if (!LandscapeTiles[i].TilesIdentical(other.LandscapeTiles[i]))
                    throw new Exception();
            }
        }
    }
}
