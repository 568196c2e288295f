// Stand-in for LabFusion, the game's multiplayer mod: the notices that the mod patches, each shown
// as one line of output. Not inlined, so that a patch reaches every call.
using System;
using System.Runtime.CompilerServices;

namespace LabFusion.Network
{
    public static class NetworkNotifications
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SendPlayerJoinedNotification(string name) => Show($"{name} joined the server.");

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SendPlayerLeftNotification(string name) => Show($"{name} left the server.");

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SendJoinedServerNotification() => Show("You joined a server.");

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SendDisconnectedNotification() => Show("You were disconnected.");

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SendDisconnectedNotification(string reason) => Show($"You were disconnected: {reason}");

        private static void Show(string text) => Console.WriteLine("Notification: " + text);
    }
}
