// Stand-in for Ixvera's IPC2 runtime: the Dus assertions that the generated code calls.
using System;

namespace Ixvera.Proglibs.Dus
{
    /// <summary>Assertions of the runtime: a failed one throws.</summary>
    public static class Dus
    {
        /// <summary>Throws an <see cref="InvalidOperationException"/> with the message when the condition is false.</summary>
        public static void Assert(bool condition, string message, string module = null, string file = null, int line = 0, string method = null)
        {
            if (!condition)
            {
                Fatal(message, module, file, line, method);
            }
        }

        /// <summary>Always throws an <see cref="InvalidOperationException"/> with the message.</summary>
        public static void Fatal(string message, string module = null, string file = null, int line = 0, string method = null)
        {
            string where = file == null ? "" : " (" + method + " at " + file + ":" + line + ")";
            throw new InvalidOperationException((module ?? "DUS") + ": " + message + where);
        }
    }
}
