/*
 * Builds a BoneMenu page with four toggles, one per notification preference on MainMod; each
 * starts from the entry's current value and, when flipped, stores the new value and saves the
 * whole category to file at once, so the prefixes see it on their next call.
 */
using BoneLib.BoneMenu;
using MelonLoader;
using UnityEngine;

namespace FusionSilenceJoinLeave
{
    internal static class BoneMenuIntegration
    {
        /// <summary>
        /// Not inlined, so the BoneLib types used here stay inside this method instead of its
        /// caller.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetupMenu()
        {
            var rootMenu = Page.Root.CreatePage("Fusion Silence", Color.cyan);

            rootMenu.CreateBool("Block Player Joined", Color.white, MainMod.MutePlayerJoined.Value, (val) => {
                MainMod.MutePlayerJoined.Value = val;
                MainMod.PrefCategory.SaveToFile();
            });

            rootMenu.CreateBool("Block Player Left", Color.white, MainMod.MutePlayerLeft.Value, (val) => {
                MainMod.MutePlayerLeft.Value = val;
                MainMod.PrefCategory.SaveToFile();
            });

            rootMenu.CreateBool("Block Server Joined", Color.white, MainMod.MuteServerJoined.Value, (val) => {
                MainMod.MuteServerJoined.Value = val;
                MainMod.PrefCategory.SaveToFile();
            });

            rootMenu.CreateBool("Block Server Disconnect", Color.white, MainMod.MuteServerDisconnected.Value, (val) => {
                MainMod.MuteServerDisconnected.Value = val;
                MainMod.PrefCategory.SaveToFile();
            });
        }
    }
}
