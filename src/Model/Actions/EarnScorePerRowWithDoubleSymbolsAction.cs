/*
 * Action of type EarnScorePerRowWithDoubleSymbols that adds no fields to the base.
 */
using System;

namespace garvoVo.Logic.IXS.Model.Actions
{
    [Serializable]
    public class EarnScorePerRowWithDoubleSymbolsAction : IXSActionBase
    {
        public EarnScorePerRowWithDoubleSymbolsAction()
        {
            Type = ActionType.EarnScorePerRowWithDoubleSymbols;
        }
    }
}
