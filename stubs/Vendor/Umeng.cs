// Stands in for the Umeng analytics SDK (Umeng.Analytics and Umeng.GA): events are logged.
using System.Collections.Generic;
using UnityEngine;

namespace Umeng
{
    public static class Analytics
    {
        /// <summary>
        /// This only writes to the Unity log; the SDK sends the event to Umeng.
        /// </summary>
        public static void Event(string eventId, string label)
        {
            Record(eventId + " " + label);
        }

        public static void Event(string eventId, Dictionary<string, string> attributes)
        {
            List<string> pairs = new List<string>();
            foreach (KeyValuePair<string, string> pair in attributes)
            {
                pairs.Add(pair.Key + "=" + pair.Value);
            }
            Record(eventId + " {" + string.Join(", ", pairs) + "}");
        }

        private static void Record(string text)
        {
            Debug.Log("Umeng.Analytics: " + text);
        }
    }

    public static class GA
    {
        public enum PaySource
        {
            AppStore
        }

        public static void Buy(string item, int amount, double price)
        {
            Record("Buy " + item + " x" + amount + " for " + price);
        }

        public static void Pay(double cash, PaySource source, string item, int amount, double price)
        {
            Record("Pay " + cash + " via " + source + " for " + item + " x" + amount + " (" + price + ")");
        }

        private static void Record(string text)
        {
            Debug.Log("Umeng.GA: " + text);
        }
    }
}
