/*
 * Error messages go to standard error and Normal ones to standard output; the two-argument
 * overload always ends the line.
 */
using System;

namespace Norremex
{
    // 輸出訊息至主控台
    class Log
    {
        public static void ToConsole(LogMsgType msgType, string msg)
        {
            ToConsole(msgType, msg, true);
        }

        public static void ToConsole(LogMsgType msgType, string msg, bool newLine)
        {
            System.IO.TextWriter writer = msgType == LogMsgType.Error ? Console.Error : Console.Out;
            if (newLine)
                writer.WriteLine(msg);
            else
                writer.Write(msg);
        }
    }
}
