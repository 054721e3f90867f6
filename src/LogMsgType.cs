/*
 * Chooses the stream in Log.ToConsole: Error goes to standard error.
 */
namespace Norremex
{
    enum LogMsgType
    {
        Normal,
        Error
    }
}
