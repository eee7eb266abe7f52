/*
 * Base class for every action class in this folder. Each subclass constructor sets Type, while
 * UndoPlayer, FollowUpActions and Preconditions stay Guid.Empty or null until assigned.
 */
using System;
using System.Collections.Generic;
using garvoVo.Logic.IXS.Model.Preconditions;

namespace garvoVo.Logic.IXS.Model.Actions
{
    [Serializable]
    public class IXSActionBase
    {
        public ActionType Type { get; set; }
        public Guid UndoPlayer { get; set; }
        public List<IXSActionBase> FollowUpActions { get; set; }
        public List<PreconditionBase> Preconditions { get; set; }
    }
}
