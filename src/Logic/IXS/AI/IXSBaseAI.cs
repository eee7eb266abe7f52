using System;
using System.Collections.Generic;
using garvoVo.BaseLogic.AI;
using garvoVo.Logic.IXS.Model;
using garvoVo.Logic.IXS.Model.Preconditions;
using garvoVo.Logic.IXS.Model.Actions;
using garvoVo.Logic.IXS.Model.Effects;
using garvoVo.Logic.IXS.Model.Requirements;

namespace garvoVo.Logic.IXS.AI
{
    public struct Move
    {
        public List<int> pricingChoices;
        public KeyValuePair<Guid, int> buyingChoice;
        public ConstructionOrder placingChoice;
        public int sortScore;
    }
}
