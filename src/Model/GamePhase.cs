/*
 * Serializable; IXSBaseAI.RequestAppropriateAction acts only in the price, purchasing and
 * construction phases.
 */
using System;

namespace garvoVo.Logic.IXS.Model
{
    [Serializable]
    public enum GamePhase
    {
        IncomePhase = 0,
        SetPricePhase = 1,
        RemovalPhase = 2,
        PurchasingPhase = 3,
        ConstructionPhase = 4,
        ScoringPhase = 5,
        EndPhase = 6,
        None = 7,
        EndScoringPhase = 8
    }
}
