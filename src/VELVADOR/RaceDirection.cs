/*
 * Two race directions, normal and reverse, as enum constants.
 */
namespace VELVADOR
{
    public enum RaceDirection
    {
        NORMAL,
        REVERSE
    }
}
