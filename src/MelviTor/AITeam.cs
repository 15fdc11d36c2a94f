/*
 * Two enums, one naming two teams and one naming two idle behaviours.
 */
namespace MelviTor
{
    public enum AITeam
    {
        good,
        bad
    }

    public enum IdleState
    {
        Wander,
        idle
    }
}
