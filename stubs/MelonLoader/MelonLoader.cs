// Stand-in for MelonLoader, the loader that runs the mod in the game: only the members the mod
// calls. Its preferences do their real work in UserData/MelonPreferences.cfg under the working
// folder: a "[category]" line, then one "key = value" line per entry.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;

namespace MelonLoader
{
    // Names the mod's MelonMod type; the loader loads a mod only through it.
    [AttributeUsage(AttributeTargets.Assembly)]
    public class MelonInfoAttribute : Attribute
    {
        public MelonInfoAttribute(Type type, string name, string version, string author) => SystemType = type;

        public Type SystemType { get; }
    }

    public abstract class MelonMod
    {
        protected MelonMod() => HarmonyInstance = new HarmonyLib.Harmony(GetType().Assembly.GetName().Name);

        public HarmonyLib.Harmony HarmonyInstance { get; }

        public virtual void OnInitializeMelon() { }

        public virtual void OnLateInitializeMelon() { }
    }

    public static class MelonLogger
    {
        public static void Msg(string text) => Console.WriteLine(text);

        public static void Warning(string text) => Console.WriteLine("[Warning] " + text);

        public static void Error(string text) => Console.WriteLine("[Error] " + text);
    }

    public static class MelonPreferences
    {
        public static string FilePath => Path.Combine("UserData", "MelonPreferences.cfg");

        public static MelonPreferences_Category CreateCategory(string identifier, string displayName)
            => new MelonPreferences_Category { identifier = identifier, saved = Load().GetValueOrDefault(identifier) };

        // The file's categories in order, each with its keys and values.
        internal static Dictionary<string, Dictionary<string, string>> Load()
        {
            var categories = new Dictionary<string, Dictionary<string, string>>();
            var category = new Dictionary<string, string>();
            foreach (var line in File.Exists(FilePath) ? File.ReadAllLines(FilePath) : Array.Empty<string>())
            {
                var text = line.Trim();
                int equals = text.IndexOf('=');
                if (text.StartsWith("[") && text.EndsWith("]"))
                    categories[text[1..^1].Trim()] = category = new Dictionary<string, string>();
                else if (equals > 0)
                    category[text[..equals].Trim()] = text[(equals + 1)..].Trim();
            }
            return categories;
        }
    }

    public class MelonPreferences_Category
    {
        internal string identifier;
        internal Dictionary<string, string> saved;
        private readonly List<(string Key, Func<string> Text)> entries = new List<(string, Func<string>)>();

        public MelonPreferences_Entry<T> CreateEntry<T>(string identifier, T default_value, string display_name, string description)
        {
            var entry = new MelonPreferences_Entry<T> { Value = default_value };
            var converter = TypeDescriptor.GetConverter(typeof(T));
            if (saved != null && saved.TryGetValue(identifier, out var text) && converter.IsValid(text))
                entry.Value = (T)converter.ConvertFromInvariantString(text);
            entries.Add((identifier, () => converter.ConvertToInvariantString(entry.Value)));
            return entry;
        }

        // Writes this category's entries and keeps the file's other categories.
        public void SaveToFile()
        {
            var categories = MelonPreferences.Load();
            categories[identifier] = entries.ToDictionary(e => e.Key, e => e.Text());
            Directory.CreateDirectory(Path.GetDirectoryName(MelonPreferences.FilePath));
            File.WriteAllLines(MelonPreferences.FilePath, categories.SelectMany(c =>
                c.Value.Select(e => $"{e.Key} = {e.Value}").Prepend($"[{c.Key}]").Append("")));
        }
    }

    public class MelonPreferences_Entry<T>
    {
        public T Value { get; set; }
    }
}
