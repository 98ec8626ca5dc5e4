// Stand-in for BepInEx, the plug-in loader, which no registry serves here: the plug-in attributes,
// the IL2CPP BasePlugin, its log, and its config file, which is read and written for real.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using BepInEx.Configuration;
using BepInEx.Logging;

namespace BepInEx
{
    [AttributeUsage(AttributeTargets.Class)]
    public class BepInPlugin(string GUID, string Name, string Version) : Attribute
    {
        public string GUID { get; } = GUID;
        public string Name { get; } = Name;
        public string Version { get; } = Version;
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class BepInProcess(string ProcessName) : Attribute
    {
        public string ProcessName { get; } = ProcessName;
    }
}

namespace BepInEx.Unity.IL2CPP
{
    public abstract class BasePlugin
    {
        public ManualLogSource Log { get; }
        public ConfigFile Config { get; }

        /// <summary>
        /// The loader's part: the plug-in's settings live in BepInEx/config/GUID.cfg under the game's folder.
        /// </summary>
        protected BasePlugin()
        {
            BepInPlugin info = GetType().GetCustomAttribute<BepInPlugin>();
            Log = new ManualLogSource(info.Name);
            Config = new ConfigFile(Path.Combine("BepInEx", "config", info.GUID + ".cfg"));
        }

        public abstract void Load();
    }
}

namespace BepInEx.Logging
{
    public class ManualLogSource(string SourceName)
    {
        public string SourceName { get; } = SourceName;
    }
}

namespace BepInEx.Configuration
{
    public class ConfigFile
    {
        private readonly string path;
        private readonly Dictionary<(string, string), string> written = new();
        private readonly List<(string Section, string Text)> bound = new();

        public ConfigFile(string path)
        {
            this.path = path;
            string section = "";
            foreach (string line in File.Exists(path) ? File.ReadAllLines(path) : [])
            {
                string text = line.Trim();
                int equals = text.IndexOf('=');
                if (text.StartsWith('[') && text.EndsWith(']'))
                    section = text[1..^1];
                else if (!text.StartsWith('#') && equals > 0)
                    written[(section, text[..equals].Trim())] = text[(equals + 1)..].Trim();
            }
        }

        public ConfigEntry<T> Bind<T>(string section, string key, T defaultValue, string description)
            => Bind(section, key, defaultValue, new ConfigDescription(description));

        /// <summary>
        /// The value the user wrote in the file wins over the default, kept within the acceptable values;
        /// the file is then written back with every setting bound so far.
        /// </summary>
        public ConfigEntry<T> Bind<T>(string section, string key, T defaultValue, ConfigDescription configDescription)
        {
            object value = defaultValue;
            if (written.TryGetValue((section, key), out string text))
                value = Convert.ChangeType(text, typeof(T), CultureInfo.InvariantCulture);
            value = configDescription.AcceptableValues?.Clamp(value) ?? value;

            string comment = configDescription.Description == "" ? "" : "## " + configDescription.Description + "\n";
            // Binding the same section and key again adds a second line in this stub, unlike
            // BepInEx, which returns the existing entry; keys read from the file but never bound
            // are dropped on write, where BepInEx keeps them.
            bound.Add((section, comment + key + " = " + Convert.ToString(value, CultureInfo.InvariantCulture) + "\n"));
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllLines(path, bound.GroupBy(entry => entry.Section)
                .Select(group => "[" + group.Key + "]\n\n" + string.Join("\n", group.Select(entry => entry.Text))));
            return new ConfigEntry<T>((T)value);
        }
    }

    public class ConfigEntry<T>(T Value)
    {
        /// <summary>
        /// Value can't be set in this stub, unlike BepInEx's ConfigEntry, whose Value has a setter.
        /// </summary>
        public T Value { get; } = Value;
    }

    public class ConfigDescription(string Description, AcceptableValueBase AcceptableValues = null)
    {
        public string Description { get; } = Description;
        public AcceptableValueBase AcceptableValues { get; } = AcceptableValues;
    }

    public abstract class AcceptableValueBase
    {
        public abstract object Clamp(object value);
    }

    /// <summary>
    /// A minimum above the maximum goes unchecked here, whereas BepInEx's AcceptableValueRange
    /// constructor throws.
    /// </summary>
    public class AcceptableValueRange<T>(T MinValue, T MaxValue) : AcceptableValueBase where T : IComparable
    {
        public override object Clamp(object value)
            => MinValue.CompareTo(value) > 0 ? MinValue : MaxValue.CompareTo(value) < 0 ? MaxValue : value;
    }
}
