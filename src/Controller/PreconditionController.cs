/*
 * Checks an action's preconditions in order and stops at the first one that fails. Each
 * precondition is dispatched on its Type; a failure throws unless the precondition is Unblocked or
 * the caller is only checking, so callers that only want a yes or no pass justchecking as true.
 */
using System;
using garvoVo.Logic.IXS.AI;
using garvoVo.Logic.IXS.Model;
using garvoVo.Logic.IXS.Model.Actions;
using garvoVo.Logic.IXS.Model.Preconditions;


namespace garvoVo.Logic.IXS.Controller
{
    public class PreconditionController
    {
        public static bool CheckAllPreconditions(IXSActionBase action, Game game, Player player, bool justchecking)
        {
            foreach (var precondition in action.Preconditions)
            {
                // Returns false at the first failing precondition, so any later preconditions are
                // not evaluated; an action with no preconditions passes.
                if (!EvaluatePrecondition(precondition, game, player, justchecking))
                    return false;
            }
            return true;
        }

        public static bool EvaluatePrecondition(PreconditionBase precondition, Game game, Player activePlayer, bool justchecking)
        {
            bool retVal;
            switch (precondition.Type)
            {
                case PreconditionType.CanAffordPrice:
                    retVal = EvaluateCanAffordPricePrecondition(precondition, game, activePlayer);
                    break;
                case PreconditionType.CanPlaceTile:
                    retVal = EvaluateCanPlaceTilePrecondition(precondition, game, activePlayer);
                    break;
                default:
                    // An unrecognized precondition type always throws, even when justchecking is
                    // set.
                    throw new Exception("Unknown Precondition:" + precondition.Type);
            }
            // A failing result is returned only when the precondition is Unblocked or justchecking
            // is true; otherwise the failure is raised as an exception.
            if (!retVal && !precondition.Unblocked && !justchecking)
                throw new Exception("Precondition: " + precondition.Type + " Blocked!");
            return retVal;
        }

        private static bool EvaluateCanAffordPricePrecondition(PreconditionBase precondition, Game game,
                                                               Player activePlayer)
        {
            throw new NotImplementedException();
        }

        private static bool EvaluateCanPlaceTilePrecondition(PreconditionBase precondition, Game game, Player activePlayer)
        {
            throw new NotImplementedException();
        }
    }
}
