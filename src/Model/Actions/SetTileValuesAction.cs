/*
 * Action of type SetTileValues carrying a list of int prices, like RequestSetPriceSignal does.
 */
using System;
using System.Collections.Generic;

namespace garvoVo.Logic.IXS.Model.Actions
{
    [Serializable]
    public class SetTileValuesAction : IXSActionBase
    {
        public List<int> Prices { get; set; }

        public SetTileValuesAction()
        {
            Type = ActionType.SetTileValues;
        }
    }
}
