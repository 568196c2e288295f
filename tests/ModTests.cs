/*
 * Drives the mod through Program's Start and Run commands and checks the console lines it prints
 * and the preferences it saves. Run swaps Console.Out for a StringWriter to capture each call's
 * output. Each test instance switches the working folder to a new temporary one, so the relative
 * preferences path begins with no file unless the test writes it.
 */
using System;
using System.IO;
using Example;
using FusionSilenceJoinLeave;
using MelonLoader;
using Xunit;

// Console output, the working folder and the mod's state are shared by the whole run: the tests
// are in one class, so they run one after another.
public class ModTests : IDisposable
{
    private readonly string previousFolder = Directory.GetCurrentDirectory();
    private readonly string folder = Directory.CreateTempSubdirectory().FullName;

    /// <summary>
    /// MelonPreferences.FilePath is relative, so the mod reads and writes inside the temporary
    /// folder.
    /// </summary>
    public ModTests() => Directory.SetCurrentDirectory(folder);

    public void Dispose()
    {
        Directory.SetCurrentDirectory(previousFolder);
        Directory.Delete(folder, true);
    }

    private static string Run(Action action)
    {
        var previous = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        // The finally restores the real console even when the action throws.
        try { action(); }
        finally { Console.SetOut(previous); }
        return output.ToString();
    }

    private static string Run(string command) => Run(() => Program.Run(command));

    [Fact]
    public void EntriesStartFromTheSavedFileElseFromTheirDefaults()
    {
        Directory.CreateDirectory("UserData");
        // OtherMod holds the same key set to true, so the checks below show that only the mod's
        // own category is read; keys missing there are expected to keep their defaults.
        File.WriteAllText(MelonPreferences.FilePath,
            "[OtherMod]\nMutePlayerJoined = true\n\n[FusionSilenceJoinLeave]\nMutePlayerJoined = false\nMuteServerJoined = true\n");
        Run(Program.Start);

        Assert.False(MainMod.MutePlayerJoined.Value);
        Assert.True(MainMod.MutePlayerLeft.Value);
        Assert.True(MainMod.MuteServerJoined.Value);
        Assert.False(MainMod.MuteServerDisconnected.Value);
        Assert.Equal("Block Player Joined: True\n", Run("toggle Block Player Joined"));
    }

    [Fact]
    public void ATogglePressChangesItsEntryAndTheSavedFile()
    {
        Run(Program.Start);
        Assert.Equal("Block Player Left: False\n", Run("toggle Block Player Left"));
        Assert.False(MainMod.MutePlayerLeft.Value);
        Assert.Contains("MutePlayerLeft = False", File.ReadAllText(MelonPreferences.FilePath));

        // A second Start adds another "Fusion Silence" page and Run's LastOrDefault picks it, so
        // this press acts on entries reloaded from the saved file.
        Run(Program.Start);
        Assert.False(MainMod.MutePlayerLeft.Value);
        Assert.Equal("Block Player Left: True\n", Run("toggle Block Player Left"));
        Assert.Contains("No toggle", Run("toggle Block Nothing"));
    }

    [Fact]
    public void AMutedNoticeIsSkippedWhileAnUnmutedOneIsShown()
    {
        Assert.Contains("Hooked: NetworkNotifications.SendDisconnectedNotification", Run(Program.Start));
        Assert.Equal("", Run("joined Alice"));
        Assert.Equal("Notification: You were disconnected.\n", Run("disconnected"));
        Assert.Equal("Notification: You were disconnected: kicked\n", Run("disconnected kicked"));

        Run("toggle Block Player Joined");
        Assert.Equal("Notification: Carol joined the server.\n", Run("joined Carol"));
        Run("toggle Block Server Disconnect");
        // Joining both outputs checks that both disconnect overloads are muted by the one toggle.
        Assert.Equal("", Run("disconnected") + Run("disconnected kicked"));
    }
}
