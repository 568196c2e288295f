// The start: does the loader's part (loads the other mods, then starts the mod that the
// MelonInfo attribute names) and the game's part (the commands read below), and no more.
using System;
using System.Linq;
using System.Reflection;
using BoneLib.BoneMenu;
using LabFusion.Network;
using MelonLoader;

namespace Example
{
    public static class Program
    {
        public static void Main()
        {
            Start();
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                Run(line);
            }
        }

        public static void Start()
        {
            Assembly.Load("BoneLib");
            Assembly.Load("LabFusion");
            var info = Assembly.Load("FusionSilenceJoinLeave").GetCustomAttribute<MelonInfoAttribute>();
            var mod = (MelonMod)Activator.CreateInstance(info.SystemType);
            mod.OnInitializeMelon();
            mod.OnLateInitializeMelon();
        }

        /// <summary>Runs one command: "toggle LABEL" presses that toggle of the mod's menu page; the
        /// others fire the multiplayer notices as the game would.</summary>
        public static void Run(string line)
        {
            var parts = line.Trim().Split(' ', 2);
            string argument = parts.Length > 1 ? parts[1].Trim() : null;
            switch (parts[0])
            {
                case "toggle":
                    var toggle = Page.Root.Pages.LastOrDefault(p => p.Name == "Fusion Silence")?
                        .Elements.FirstOrDefault(e => e.ElementName == argument);
                    if (toggle == null)
                    {
                        Console.WriteLine($"No toggle \"{argument}\" on the Fusion Silence page.");
                        break;
                    }
                    toggle.Press();
                    Console.WriteLine($"{toggle.ElementName}: {toggle.Value}");
                    break;
                case "joined":
                    NetworkNotifications.SendPlayerJoinedNotification(argument);
                    break;
                case "left":
                    NetworkNotifications.SendPlayerLeftNotification(argument);
                    break;
                case "server":
                    NetworkNotifications.SendJoinedServerNotification();
                    break;
                case "disconnected" when argument == null:
                    NetworkNotifications.SendDisconnectedNotification();
                    break;
                case "disconnected":
                    NetworkNotifications.SendDisconnectedNotification(argument);
                    break;
                default:
                    Console.WriteLine($"Unknown command: {line}");
                    break;
            }
        }
    }
}
