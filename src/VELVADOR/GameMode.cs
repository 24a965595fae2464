/*
 * Five race modes as plain enum constants.
 */
namespace VELVADOR
{
    public enum GameMode
    {
        SPRINT,
        TIMEATTACK,
        KNOCKOUT,
        SPEEDTRAP,
        QUICKRACE
    }
}
