// Stand-in for Google's Unity analytics plug-in (an analytics service, not rebuilt): logs and keeps each hit.
using System.Collections.Generic;
using UnityEngine;

namespace Analytics
{
    public static class gua
    {
        public static readonly List<string> Hits = new List<string>();

        public static void sendEventHit(string category, string action, string label, int value)
        {
            string hit = category + "/" + action + "/" + label + "/" + value;
            Debug.Log("Analytics: " + hit);
            Hits.Add(hit);
        }
    }
}
