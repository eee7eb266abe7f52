/*
 * Action of type EarnScorePerRessources set up with a Region flag, a gained score, a resource
 * type, a required resource amount and a field id, plus a float OldScore.
 */
using System;

namespace garvoVo.Logic.IXS.Model.Actions
{
    [Serializable]
    public class EarnScorePerRessourcesAction : IXSActionBase
    {
        public bool Region { get; set; }
        public int GainedScore { get; set; }
        public LandscapeObjectType RessourceType { get; set; }
        public int RequiredRessourceAmount { get; set; }
        public int FieldId { get; set; }
        public float OldScore { get; set; }

        public EarnScorePerRessourcesAction()
        {
            Type = ActionType.EarnScorePerRessources;
        }
    }
}
