/*
 * Writes errors to the Windows event log: an exception is logged through its full ToString text,
 * and each message becomes an Error entry behind a fixed prefix.
 */
using System;
using System.Diagnostics;

namespace TORMEREX.SerialInterface
{
    public static class Logger
    {
        public static void Log(Exception ex)
        {
            Log(ex.ToString());
        }

        public static void Log(string message)
        {
            using (EventLog eventLog = new EventLog())
            {
                eventLog.Source = "Application";
                eventLog.WriteEntry(string.Format("An error has occurred in the miviVel Data Display Application: {0}", message), EventLogEntryType.Error);
            }
        }
    }
}
