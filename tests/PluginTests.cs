/*
 * Tests the plug-in against the stub game, using one copy of it loaded in the static constructor.
 * Each test that inspects panels first calls StartScene.Start and then DigitalCraft.Awake, so the
 * panels are read from a scene built by the test itself. All tests share that loaded plug-in, its
 * patches and the stub's single scene table.
 */
using System.IO;
using System.Linq;
using HarmonyLib;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Plugin
{
    /// <summary>
    /// The plug-in's settings and patches are process-wide, so it is loaded once, from a game folder of
    /// the tests' own, and the tests of this one class run one at a time.
    /// </summary>
    public class PluginTests
    {
        /// <summary>
        /// A fresh temporary folder serves as the game folder, so the stub BasePlugin's relative
        /// BepInEx/config path resolves inside it.
        /// </summary>
        private static readonly string Folder = Directory.CreateTempSubdirectory().FullName;

        // Each panel's base amount, in the order of DigitalCraft.Panels; the character lists are off
        // in the tests' config file, and the Pose name field only changes its fill.
        private static readonly int[] Base = [700, 700, 0, 0, 490, 834, 834, 690, 660, 750, 750, 750, 750, 0, 690, 690, 690, 690];

        static PluginTests()
        {
            // The config file has to exist before Load, because the stub ConfigFile reads it only
            // in its constructor; Bind then takes 0.25 and false from it instead of the defaults.
            Directory.CreateDirectory(Path.Combine(Folder, "BepInEx", "config"));
            File.WriteAllText(Path.Combine(Folder, "BepInEx", "config", "Fix_CraftWindow.cfg"),
                "[Options]\n1: Expand = 0.25\n2: Character lists = false\n");
            Directory.SetCurrentDirectory(Folder);
            new Fix_StudioWindow().Load();
        }

        /// <summary>
        /// Reads a panel's offsetMin by its index in Panels; a panel missing from the scene makes
        /// Find give null and this throws.
        /// </summary>
        private static Vector2 Offset(int panel)
            => GameObject.Find(DigitalCraft.DigitalCraft.Panels[panel]).GetComponent<RectTransform>().offsetMin;

        [Fact]
        public void LoadBindsTheUsersSettingsAndPatchesUnderTheGuid()
        {
            Assert.Equal(0.25f, Fix_StudioWindow.Expand.Value);
            Assert.False(Fix_StudioWindow.Character.Value);
            Assert.All(new[] { Fix_StudioWindow.Pose, Fix_StudioWindow.Sound, Fix_StudioWindow.Anim, Fix_StudioWindow.System,
                Fix_StudioWindow.Map, Fix_StudioWindow.State, Fix_StudioWindow.Costume }, setting => Assert.True(setting.Value));
            // Each Bind rewrites the file with one "key = value" line per bound setting, so
            // Expand, Character and the seven settings above give 9.
            Assert.Equal(9, File.ReadAllLines(Path.Combine(Folder, "BepInEx", "config", "Fix_CraftWindow.cfg")).Count(line => line.Contains(" = ")));

            // Owners lists Harmony instance ids, so this checks that the patches were applied
            // under "Fix_CraftWindow".
            Assert.Contains("Fix_CraftWindow", Harmony.GetPatchInfo(typeof(DigitalCraft.DigitalCraft).GetMethod("Awake")).Owners);
            Assert.Contains("Fix_CraftWindow", Harmony.GetPatchInfo(typeof(DigitalCraft.StartScene).GetMethod("Start")).Owners);
        }

        [Fact]
        public void AwakeResizesEachGroupByItsBaseAmountTimesExpand()
        {
            new DigitalCraft.StartScene().Start();
            new DigitalCraft.DigitalCraft().Awake();

            for (int panel = 0; panel < Base.Length; panel++)
                Assert.Equal(new Vector2(0, -Base[panel] * 0.25f), Offset(panel));
            string pose = DigitalCraft.DigitalCraft.Panels[12], name = DigitalCraft.DigitalCraft.Panels[13];
            // The stub's AddComponent refuses a second Graphic, so a RawImage can be present here
            // only once the Image is gone.
            Assert.Null(GameObject.Find(pose).GetComponent<Image>());
            Assert.Equal(new Color(0.15f, 0.15f, 0.15f, 1), GameObject.Find(pose).GetComponent<RawImage>().color);
            Assert.Equal(new Color(0, 0, 0, 1), GameObject.Find(name).GetComponent<RawImage>().color);
            Assert.NotNull(GameObject.Find(DigitalCraft.DigitalCraft.Panels[0]).GetComponent<Image>());
        }

        [Fact]
        public void StartSceneLetsTheNextAwakeResizeAgain()
        {
            new DigitalCraft.StartScene().Start();
            new DigitalCraft.DigitalCraft().Awake();
            // The second Awake rebuilds the panels at (0, 0), and without a start screen in
            // between they stay there.
            new DigitalCraft.DigitalCraft().Awake();
            Assert.Equal(new Vector2(0, 0), Offset(0));

            new DigitalCraft.StartScene().Start();
            new DigitalCraft.DigitalCraft().Awake();
            // After the start screen the next Awake resizes again: 700 × 0.25 = 175.
            Assert.Equal(new Vector2(0, -175), Offset(0));
        }

        [Fact]
        public void WithoutScreenEffectNothingIsResizedUntilTheStartScreen()
        {
            new DigitalCraft.StartScene().Start();
            // The hook runs against the cleared scene, where the Screen Effect panel is absent;
            // the Awake after it must then leave every panel at (0, 0).
            Fix_StudioWindow.Hooks.DigitalCraftHook();
            new DigitalCraft.DigitalCraft().Awake();

            Assert.All(Enumerable.Range(0, Base.Length), panel => Assert.Equal(new Vector2(0, 0), Offset(panel)));
        }
    }
}
