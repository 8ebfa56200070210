using System;

namespace UnityGardeFen
{
    /// <summary>
    /// Helper to allow tests if time needs to be moved and all related functions can be tested solidly
    /// </summary>
    internal class SFDateTime
    {
        /// <summary>
        /// MinValue means no override is set, so real time is used.
        /// </summary>
        private static DateTime _now = DateTime.MinValue;

        public static DateTime UtcNow
        {
            get
            {
                if (_now == DateTime.MinValue)
                    return DateTime.UtcNow;
                else
                    return _now;
            }
        }
    }
}
