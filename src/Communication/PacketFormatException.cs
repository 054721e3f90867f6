/*
 * Raised on a wrong check byte; Communicator.CMD turns it into null.
 */
using System;

namespace Norremex.Communication
{
    class PacketFormatException : Exception
    {
        public PacketFormatException(string message)
            : base(message)
        {
        }
    }
}
