// Stand-in for the Fabric Answers analytics service: each event is one log line,
// "Answers <kind>: <name> <attributes>".
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Fabric.Answers
{
    public static class Answers
    {
        /// <summary>
        /// Here events only reach the Unity log; Fabric Answers uploads them to its analytics
        /// service.
        /// </summary>
        static void Log(string kind, string name, Dictionary<string, object> attributes)
        {
            Debug.Log("Answers " + kind + ": " + name + " " + string.Join(", ", (attributes ?? new Dictionary<string, object>()).Select(a => a.Key + a.Value)));
        }

        public static void LogLevelStart(string levelName, Dictionary<string, object> customAttributes = null) { Log("LevelStart", levelName, customAttributes); }
        public static void LogLevelEnd(string levelName) { Log("LevelEnd", levelName, null); }
        public static void LogCustom(string eventName, Dictionary<string, object> customAttributes) { Log("Custom", eventName, customAttributes); }
    }
}
