// Stand-in for the SocialWorker share plugin: the share chooser is recorded for the screen dump
// ("share", message | image path); the game asks for no result.
using System;
using UnityEngine;

namespace SWorker
{
    public static class SocialWorker
    {
        public static void CreateChooser(string message, string imagePath, Action onResult)
        {
            EngineHost.Record("share", message + " | " + imagePath);
        }
    }
}
