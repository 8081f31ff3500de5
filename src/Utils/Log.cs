/*
 * Appends timestamped lines to Aplikacia.log in the application base directory. Exceptions are
 * reduced to their message, and a failed write is swallowed instead of raised.
 */
using System;
using System.IO;

namespace EvidenciaUctov.Utils
{
    public static class Log
    {
        public static String FileName = AppDomain.CurrentDomain.BaseDirectory + "Aplikacia.log";

        public static void Write(Exception e)
        {
            if (e != null)
            {
                Write(e.Message);
            }
        }

        public static void Write(String message)
        {
            try
            {
                File.AppendAllText(FileName, DateTime.Now.ToString() + ": " + message + "\n");
            }
            catch (Exception)
            {
            }
        }
    }
}
