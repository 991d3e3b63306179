/*
 * Static helpers that wrap standard .NET calls: reading the current UTC time, taking a date's
 * ticks, building a string from characters, creating a plain exception and ending the process.
 */
using System;

//////////////////////////////////////////////////////////////////////////////////////
// Utilities
//////////////////////////////////////////////////////////////////////////////////////

class Module
{
    public static byte Flag;

    public static DateTime GetStartupProcessTime()
    {
        return DateTime.UtcNow;
    }

    public static long DateTimeToTicks(ref DateTime date)
    {
        return date.Ticks;
    }

    public static string CharToHexString(char[] data)
    {
        return new string(data);
    }

    public static void KillProcess(string reason)
    {
        // FailFast ends the process at once and skips finally blocks and finalizers, so this call
        // never returns to its caller.
        Environment.FailFast(reason);
    }

    public static Exception CreateSizeMismatchWriteException(string message)
    {
        return new Exception(message);
    }
}
