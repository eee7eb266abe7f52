/*
 * Holds the state of the round in progress: the current player, the action being resolved, a queue
 * of further actions, and the last reply as a type, an integer and a bool. ValueCopy writes into
 * an existing instance, and the copy constructor reuses it.
 */
using System;
using System.Collections.Generic;
using garvoVo.Logic.IXS.Model.Actions;

namespace garvoVo.Logic.IXS.Model
{
    public class ActiveRoundDescription
    {
        public Guid CurrentPlayerID { get; set; }
      
        public IXSActionBase ActionToComplete { get; set; }
        public List<IXSActionBase> EnqueuedActions { get; set; }
        public ReplyType ReplyType { get; set; }
        public int IntegerReply { get; set; }
        public bool BoolReply { get; set; }

        
        public ActiveRoundDescription()
        {
            EnqueuedActions = new List<IXSActionBase>();
        }
        
        /// <summary>
        /// Resets the player, the action and the queue, but leaves ReplyType, IntegerReply and
        /// BoolReply as they are.
        /// </summary>
        public void Clear()
        {
            CurrentPlayerID = Guid.Empty;
            ActionToComplete = null;
            EnqueuedActions.Clear();
        }

        public void ValueCopy(ActiveRoundDescription copy)
        {
            copy.CurrentPlayerID = CurrentPlayerID;
            copy.ActionToComplete = ActionToComplete;
            // A new list, so adding or removing queued actions on the copy leaves this instance's
            // queue unchanged.
            copy.EnqueuedActions = new List<IXSActionBase>(EnqueuedActions);
            copy.ReplyType = ReplyType;
            copy.IntegerReply = IntegerReply;
            copy.BoolReply = BoolReply;
        }

        public ActiveRoundDescription(ActiveRoundDescription other)
        {
            other.ValueCopy(this);
        }
    }
}
