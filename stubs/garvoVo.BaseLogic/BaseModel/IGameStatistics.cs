// Stand-in for the maker's garvoVo framework, which can't be had: only what the IXS logic uses.

namespace garvoVo.BaseLogic.BaseModel
{
    public interface IGameStatistics
    {
    }
}
