// Stand-in for Fabric's Answers (event reporting): the events are written to the log.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Fabric.Answers
{
    public static class Answers
    {
        public static void LogLevelEnd(string levelName = null, double? score = null, bool? success = null, Dictionary<string, object> customAttributes = null)
        {
            var data = customAttributes == null ? "" : string.Join(", ", customAttributes.Select(p => p.Key + "=" + p.Value));
            Debug.Log("[Answers] level end " + levelName + " success=" + success + " {" + data + "}");
        }
    }
}
