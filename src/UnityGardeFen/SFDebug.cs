/*
 * Wraps Unity's Debug log: LogAlways prints any non-null message, while LogWarning prints only
 * when isLogEnabled is set.
 */
using UnityEngine;

namespace UnityGardeFen
{
    internal static class SFDebug
    {
        internal static bool isLogEnabled = false;

        public static void LogAlways(object message)
        {
            if (message == null)
            {
                return;
            }
            
            Debug.Log(message);
        }

        public static void LogWarning(object message)
        {
            if (!isLogEnabled || message == null)
            {
                return;
            }
            
            Debug.LogWarning(message);
        }
    }
}
