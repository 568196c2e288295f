/*
 * Suppresses LabFusion network notification popups based on user preferences. Four boolean
 * preferences are registered at initialization. In late initialization, the LabFusion notification
 * type is found by name and Harmony prefixes are attached that skip the original method while the
 * matching preference is true. Because the prefixes read the preferences on every call, toggling
 * them takes effect without re-patching. Each setup step catches and logs its own exceptions, so a
 * missing LabFusion or BoneLib leaves the mod running without that feature.
 */
using MelonLoader;
using HarmonyLib;
using System;
using System.Linq;
using System.Reflection;

[assembly: MelonInfo(typeof(FusionSilenceJoinLeave.MainMod), "FusionSilenceJoinLeave", "1.0.0", "FusionSilenceJoinLeave")]

namespace FusionSilenceJoinLeave
{
    public class MainMod : MelonMod
    {
        /// <summary>
        /// Set once in OnInitializeMelon and null before that, which is why every prefix in Patches
        /// checks for null first.
        /// </summary>
        public static MelonPreferences_Category PrefCategory { get; private set; }
        public static MelonPreferences_Entry<bool> MutePlayerJoined { get; private set; }
        public static MelonPreferences_Entry<bool> MutePlayerLeft { get; private set; }
        public static MelonPreferences_Entry<bool> MuteServerJoined { get; private set; }
        public static MelonPreferences_Entry<bool> MuteServerDisconnected { get; private set; }

        public override void OnInitializeMelon()
        {
            PrefCategory = MelonPreferences.CreateCategory("FusionSilenceJoinLeave", "Fusion Silence Notifications");
            
            // By default, player join and leave popups are muted, while the popups for the local
            // player joining or leaving a server are not.
            MutePlayerJoined = PrefCategory.CreateEntry("MutePlayerJoined", true, "Mute Player Joined", "Mute popups when players join the server");
            MutePlayerLeft = PrefCategory.CreateEntry("MutePlayerLeft", true, "Mute Player Left", "Mute popups when players leave the server");
            MuteServerJoined = PrefCategory.CreateEntry("MuteServerJoined", false, "Mute Server Joined", "Mute popup when joining a server");
            MuteServerDisconnected = PrefCategory.CreateEntry("MuteServerDisconnected", false, "Mute Server Disconnected", "Mute popup when disconnected from a server");

            MelonLogger.Msg("Preferences initialized.");
        }

        /// <summary>
        /// Runs after OnInitializeMelon, so the entries read by the prefixes and the menu already
        /// exist.
        /// </summary>
        public override void OnLateInitializeMelon()
        {
            ApplyPatches();
            TryInitBoneMenu();
        }

        private void ApplyPatches()
        {
            try
            {
                // Locate LabFusion.Network.NetworkNotifications using AccessTools.TypeByName (scans all loaded assemblies)
                Type networkNotificationsType = AccessTools.TypeByName("LabFusion.Network.NetworkNotifications");
                // If the type is absent, nothing is patched and only a warning is logged.
                if (networkNotificationsType != null)
                {
                    PatchMethod(networkNotificationsType, "SendPlayerJoinedNotification", "Prefix_PlayerJoined", new Type[] { typeof(string) });
                    PatchMethod(networkNotificationsType, "SendPlayerLeftNotification", "Prefix_PlayerLeft", new Type[] { typeof(string) });
                    PatchMethod(networkNotificationsType, "SendJoinedServerNotification", "Prefix_ServerJoined", Type.EmptyTypes);
                    // The two SendDisconnectedNotification overloads are patched separately, each
                    // with a prefix whose parameter list matches it; if one overload does not
                    // exist, PatchMethod only warns and the other is still hooked.
                    PatchMethod(networkNotificationsType, "SendDisconnectedNotification", "Prefix_ServerDisconnected_NoArg", Type.EmptyTypes); // Overload 0 arguments
                    PatchMethod(networkNotificationsType, "SendDisconnectedNotification", "Prefix_ServerDisconnected_Reason", new Type[] { typeof(string) }); // Common 1-argument overload

                    MelonLogger.Msg("LabFusion notification hooks applied successfully!");
                }
                else
                {
                    MelonLogger.Warning("LabFusion not found! Notifications cannot be hooked.");
                }
            }
            catch (Exception ex)
            {
                MelonLogger.Error($"Error while hooking LabFusion: {ex}");
            }
        }

        private void PatchMethod(Type targetType, string methodName, string patchMethodName, Type[] parameters)
        {
            try
            {
                // A null array matches by name alone; every call here passes an explicit array,
                // and Type.EmptyTypes selects the zero-argument overload.
                MethodInfo targetMethod = parameters != null 
                    ? AccessTools.Method(targetType, methodName, parameters)
                    : AccessTools.Method(targetType, methodName);

                // A missing method skips only this hook, and the remaining PatchMethod calls still
                // run.
                if (targetMethod == null)
                {
                    MelonLogger.Warning($"Target method '{methodName}' not found on {targetType.FullName}.");
                    return;
                }

                // The prefix is looked up by name on Patches, accepting public or non-public
                // static methods.
                var prefix = new HarmonyMethod(typeof(Patches).GetMethod(patchMethodName, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic));
                this.HarmonyInstance.Patch(targetMethod, prefix: prefix);
                MelonLogger.Msg($"Hooked: {targetType.Name}.{methodName} -> {patchMethodName}");
            }
            catch (Exception ex)
            {
                MelonLogger.Error($"Failed to patch {methodName}: {ex}");
            }
        }

        private void TryInitBoneMenu()
        {
            try
            {
                // Matches on the assembly's simple name, so SetupMenu, and with it every BoneLib
                // type, is reached only when BoneLib is loaded; otherwise nothing is logged.
                bool boneLibLoaded = AppDomain.CurrentDomain.GetAssemblies()
                    .Any(a => a.GetName().Name == "BoneLib");
                if (boneLibLoaded)
                {
                    BoneMenuIntegration.SetupMenu();
                    MelonLogger.Msg("BoneMenu integration initialized successfully!");
                }
            }
            catch (Exception ex)
            {
                // Only the exception message is logged, without the stack trace.
                MelonLogger.Warning("BoneMenu integration could not be loaded: " + ex.Message);
            }
        }
    }

    /// <summary>
    /// A Harmony prefix that returns false skips the patched method. For example, with
    /// MutePlayerJoined set to true, Prefix_PlayerJoined returns false, so no join popup appears; a
    /// false or null entry returns true and the original method runs.
    /// </summary>
    public static class Patches
    {
        public static bool Prefix_PlayerJoined(string name)
        {
            if (MainMod.MutePlayerJoined != null && MainMod.MutePlayerJoined.Value)
            {
                return false;
            }
            return true;
        }

        public static bool Prefix_PlayerLeft(string name)
        {
            if (MainMod.MutePlayerLeft != null && MainMod.MutePlayerLeft.Value)
            {
                return false;
            }
            return true;
        }

        public static bool Prefix_ServerJoined()
        {
            if (MainMod.MuteServerJoined != null && MainMod.MuteServerJoined.Value)
            {
                return false;
            }
            return true;
        }

        public static bool Prefix_ServerDisconnected_NoArg()
        {
            if (MainMod.MuteServerDisconnected != null && MainMod.MuteServerDisconnected.Value)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// This reads the same preference as the zero-argument overload, so a single toggle
        /// silences both disconnect variants.
        /// </summary>
        public static bool Prefix_ServerDisconnected_Reason(string reason)
        {
            if (MainMod.MuteServerDisconnected != null && MainMod.MuteServerDisconnected.Value)
            {
                return false;
            }
            return true;
        }
    }
}
