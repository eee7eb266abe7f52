/*
 * Action of type ConstructionPhase holding a list of Guids, which stays null until assigned.
 */
using System;
using System.Collections.Generic;

namespace garvoVo.Logic.IXS.Model.Actions
{
    [Serializable]
    public class ConstructionPhaseAction : IXSActionBase
    {
        public List<Guid> OldAwaigingInputFromPlayers { get; set; }

        public ConstructionPhaseAction()
        {
            Type = ActionType.ConstructionPhase;
        }
    }
}
