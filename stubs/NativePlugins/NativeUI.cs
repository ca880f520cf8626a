// Stand-in for Voxel Busters Native Plugins (native UI): prints an alert and keeps the last one shown.
using System;

namespace VoxelBusters.NativePlugins
{
    public class NativeUI
    {
        public string LastAlertTitle { get; private set; }
        public string LastAlertMessage { get; private set; }

        public void ShowAlertDialogWithSingleButton(string title, string message, string button, Action<string> onCompletion)
        {
            Console.WriteLine("[Alert] " + title + ": " + message + " [" + button + "]");
            LastAlertTitle = title;
            LastAlertMessage = message;
        }
    }
}
