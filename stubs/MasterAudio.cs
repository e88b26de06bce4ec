// Stand-in for MasterAudio (DarkTonic.MasterAudio): prints each sound that it is asked to play, and where.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DarkTonic.MasterAudio
{
    public static class MasterAudio
    {
        public static readonly List<string> Played = new List<string>();

        public static void PlaySound3DAtVector3(string sType, Vector3 sourcePosition)
        {
            Played.Add(sType);
            Console.WriteLine($"sound: {sType} at {sourcePosition}");
        }
    }
}
