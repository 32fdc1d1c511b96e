// Plain stand-ins for Unity's analytics service, which prints each event, and UI text.
using System.Collections.Generic;

namespace UnityEngine.Analytics
{
    public static class Analytics
    {
        public static void CustomEvent(string customEventName, IDictionary<string, object> eventData) => Debug.Log("Analytics " + customEventName + " " + string.Join(", ", eventData));
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }
}
