/*
 * The only enum here without the Serializable attribute; Integer is its default value.
 */
namespace garvoVo.Logic.IXS.Model
{
    public enum ReplyType
    {
        Integer = 0,
        Bool = 1
    }
}
