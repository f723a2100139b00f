/*
 * Compile-time switchable logging helpers: calls to Trace are kept only when TRACE is defined,
 * calls to WriteLine when DEBUG or TRACE is, and both hand the message, optional format arguments
 * and the compiler-filled caller member, file and line to WriteLogMessage.
 */
namespace Vallania
{
    using System.Diagnostics;
    using System.Runtime.CompilerServices;

    public static class Log
    {
        [Conditional("TRACE")]
        public static void Trace(string message, object[] fmtArgs = null,
        [CallerMemberName] string memberName = "",
        [CallerFilePath] string sourceFilePath = "",
        [CallerLineNumber] int sourceLineNumber = 0)
        {
            WriteLogMessage(message, fmtArgs, memberName, sourceFilePath, sourceLineNumber);
        }

        /// <summary>
        /// Two Conditional attributes are ORed, so defining either symbol keeps the call.
        /// </summary>
        [Conditional("DEBUG")]
        [Conditional("TRACE")]
        public static void WriteLine(string message, object[] fmtArgs = null,
        [CallerMemberName] string memberName = "",
        [CallerFilePath] string sourceFilePath = "",
        [CallerLineNumber] int sourceLineNumber = 0)
        {
            WriteLogMessage(message, fmtArgs, memberName, sourceFilePath, sourceLineNumber);
        }

        [Conditional("DEBUG")]
        [Conditional("TRACE")]
        private static void WriteLogMessage(string message, object[] fmtArgs = null,
        [CallerMemberName] string memberName = "",
        [CallerFilePath] string sourceFilePath = "",
        [CallerLineNumber] int sourceLineNumber = 0)
        {
            // Skipping string.Format when there are no arguments keeps literal braces in a plain
            // message from raising FormatException.
            if(fmtArgs != null && fmtArgs.Length > 0)
            {
                string.Format(message, fmtArgs);
            }

        }
    }
}
