/*
 * Serializable action kinds with fixed numeric values, covering scoring rules, player moves, phase
 * steps and markers. The values do not follow game order: ConstructionPhaseResolve is 33, after
 * EndScoringPhase at 32, so comparing values says nothing about sequence. Because the values are
 * explicit, renumbering a member changes how stored values read back.
 */
using System;

namespace garvoVo.Logic.IXS.Model.Actions
{
    [Serializable]
    public enum ActionType
    {
        /// <summary>
        /// Zero, so default(ActionType) is Optional.
        /// </summary>
        Optional = 0,
        EarnScorePerRessources = 1,
        EarnScorePerSquaresOnMap = 2,
        EarnScorePerBrochsOnMountains = 3,
        EarnScoreForMostRessources = 4,
        EarnScoreForAnimalsNextToFarms = 5,
        EarnScoreForCattleOnCastleRoad = 6,
        EarnScoreForCastleRoadTile = 7,
        EarnScoreForLargestWaterAreaTile = 8,
        EarnScoreForCompletedRegion = 9,
        EarnScoreForBrochFarmLighthouseSet = 10,
        EarnScoreForShipLighthouseWaterArea = 11,
        EarnScoreForVerticalLines = 12,
        PlaceTile = 13,
        SetTileValues = 14,
        AdvanceTech = 15,
        IncreaseScoreIncome = 16,
        IncreaseGoldIncome = 17,
        StartGame = 18,
        Continue = 19,
        EarnScoreForMostIncome = 20,
        EarnScorePerBridgeOnAdvancement = 21,
        EarnScorePerWandererDistanceToCastle = 22,
        EarnScorePerRowAndColumnWithBroch = 23,
        EarnScorePerRowWithDoubleSymbols = 24,
        IncomePhase = 25,
        SetPricePhase = 26,
        PricePhaseResolve = 27,
        PurchasingPhase = 28,
        PurchasingPhaseResolve = 29,
        ConstructionPhase = 30,
        ScoringPhase = 31,
        EndScoringPhase = 32,
        ConstructionPhaseResolve = 33,
        EvaluateScoringCard = 34,
        ChangePlayerFocus = 35,
        GoldToScoreEndgame = 36,
        UndoMarker = 37,
        AddScoreToStats = 38
    }
}
