/*
 * Phases of an update: Run sets Updating, then Success or Failed.
 */
namespace Norremex.Updater.Struct
{
    public enum UpdateState
    {
        Init,
        Updating,
        Success,
        Failed
    }
}
