// Stand-in for the maker's garvoVo framework, which can't be had: only what the IXS logic uses.

using System;

namespace garvoVo.BaseLogic.BaseModel
{
    [Serializable]
    public class PlayerIdNamePic
    {
        public Guid Id { get; set; }

        public string Name { get; set; }

        public string ImageUrl { get; set; }
    }
}
