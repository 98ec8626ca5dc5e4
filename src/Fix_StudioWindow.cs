/*
 * Enlarges selected menu panels of the host application's studio UI by moving the bottom edge of
 * each panel's RectTransform downward, scaled by a user setting. Load binds the settings and
 * installs the Harmony postfixes in Hooks. After the host's DigitalCraft Awake runs,
 * DigitalCraftHook locates the panels by scene path and applies the enabled groups once, guarded
 * by the shared static flag _customwindow. The postfix on StartScene.Start clears that flag, so
 * the next Awake applies the enlargement again.
 */
using System;
using BepInEx;
using BepInEx.Configuration;
using BepInEx.Logging;
using BepInEx.Unity.IL2CPP;
using DigitalCraft;
using HarmonyLib;
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Plugin
{
    /// <summary>
    /// BepInEx loads this plugin only inside the process named DigitalCraft, under the GUID and
    /// version constants below.
    /// </summary>
    [BepInPlugin(GUID, PluginName, PluginVersion)]
    [BepInProcess("DigitalCraft")]
    public class Fix_StudioWindow : BasePlugin
    {
        public const string PluginName = "Fix_CraftWindow";
        public const string GUID = "Fix_CraftWindow";
        public const string PluginVersion = "1.0.1";
        internal static ManualLogSource Log;
        /// <summary>
        /// Fraction from 0 to 1 that scales every panel's fixed enlargement amount. It is read only
        /// when the Awake hook runs, so changes take effect the next time that hook applies the
        /// layout.
        /// </summary>
        internal static ConfigEntry<float> Expand;
        /// <summary>
        /// Each of these toggles enables one group of panels in DigitalCraftHook; a disabled group
        /// keeps its original size.
        /// </summary>
        internal static ConfigEntry<bool> Character { get; private set; }
        internal static ConfigEntry<bool> Pose { get; private set; }
        internal static ConfigEntry<bool> Sound { get; private set; }
        internal static ConfigEntry<bool> Anim { get; private set; }
        internal static ConfigEntry<bool> System { get; private set; }
        internal static ConfigEntry<bool> Map { get; private set; }
        internal static ConfigEntry<bool> State { get; private set; }
        internal static ConfigEntry<bool> Costume { get; private set; }

        /// <summary>
        /// Shared between the two hooks: 0 means the enlargement is still to be applied, 1 means it
        /// has been applied. Offsets are added rather than assigned, so a second pass would grow
        /// the panels further; this flag prevents that.
        /// </summary>
        public static int _customwindow = 0;
        public override void Load()
        {
            // The range validator keeps the configured value between 0 and 1, so at most the full
            // base amount of each panel is added.
            Expand = Config.Bind("Options", "1: Expand", 0.5f,
                new ConfigDescription(
                    "How much to expand the lists. Needs DIGITAL CRAFT restart to apply.",
                    new AcceptableValueRange<float>(0f, 1f))
            );

            // All toggles default to on; the number prefixed to each key only changes how the
            // names sort.
            Character = Config.Bind("Options", "2: Character lists", true, "");
            Pose = Config.Bind("Options", "6: Pose list", true, "");
            Sound = Config.Bind("Options", "8: Sound lists", true, "");
            Anim = Config.Bind("Options", "7: Animation lists", true, "");
            System = Config.Bind("Options", "9: System lists", true, "");
            Map = Config.Bind("Options", "3: Map lists", true, "");
            State = Config.Bind("Options", "4: CharaState list", true, "");
            Costume = Config.Bind("Options", "5: Costume list", true, "");

            // Exposes the plugin's logger through a static field so static code can reach it.
            Log = base.Log;
            // Applies every HarmonyPatch-attributed method in Hooks under this plugin's GUID as
            // the Harmony id.
            Harmony.CreateAndPatchAll(typeof(Hooks), GUID);
        }

        public static class Hooks
        {
            [HarmonyPostfix]
            [HarmonyPatch(typeof(DigitalCraft.DigitalCraft), nameof(DigitalCraft.DigitalCraft.Awake))]
            public static void DigitalCraftHook()
            {
                // Only the first Awake after a reset changes the layout; later calls see 1 and do
                // nothing.
                if (_customwindow == 0)
                {
                    GameObject target;

                    // The Screen Effect panel serves as a check that the main menu canvas exists.
                    // If it is missing, no group is adjusted, but the flag below is still set.
                    target = GameObject.Find("MainScene/Canvas Main Menu/04_System/05_Screen Effect/Screen Effect");
                    if (target)
                    {
                        RectTransform i;

                        // In Unity, offsetMin is the lower-left corner relative to the anchors.
                        // Lowering its y moves the bottom edge down and makes the panel taller.
                        // With Expand at 0.5, y drops by 700 × 0.5 = 350 units; at 0 nothing
                        // changes.
                        if (System.Value)
                        {
                            i = target.GetComponent<RectTransform>();

                            i.offsetMin = i.offsetMin + new Vector2(0, -1 * 700) * Expand.Value;

                            target = GameObject.Find("MainScene/Canvas Main Menu/04_System/00_Config/Option");
                            i = target.GetComponent<RectTransform>();

                            i.offsetMin = i.offsetMin + new Vector2(0, -1 * 700) * Expand.Value;
                        }


                        // The female and male add-character lists get the same 660-unit base, so
                        // they stay equal in height.
                        if (Character.Value)
                        {
                            target = GameObject.Find("MainScene/Canvas Main Menu/01_Add/00_Female/Image Menu/Scroll View");
                            i = target.GetComponent<RectTransform>();

                            i.offsetMin = i.offsetMin + new Vector2(0, -1 * 660) * Expand.Value;

                            target = GameObject.Find("MainScene/Canvas Main Menu/01_Add/01_Male/Image Menu/Scroll View");
                            i = target.GetComponent<RectTransform>();

                            i.offsetMin = i.offsetMin + new Vector2(0, -1 * 660) * Expand.Value;
                        }

                        // The map list uses a 490 base. The background and frame panels use 834,
                        // which gives 417 units at the default setting.
                        if (Map.Value)
                        {
                            target = GameObject.Find("MainScene/Canvas Main Menu/01_Add/03_Map/Image Background/Scroll View Map");
                            i = target.GetComponent<RectTransform>();

                            i.offsetMin = i.offsetMin + new Vector2(0, -1 * 490) * Expand.Value;

                            target = GameObject.Find("MainScene/Canvas Main Menu/01_Add/05_Background/Image Background");
                            i = target.GetComponent<RectTransform>();

                            i.offsetMin = i.offsetMin + new Vector2(0, -1 * 834) * Expand.Value;

                            target = GameObject.Find("MainScene/Canvas Main Menu/01_Add/06_Frame/Image Background");
                            i = target.GetComponent<RectTransform>();

                            i.offsetMin = i.offsetMin + new Vector2(0, -1 * 834) * Expand.Value;
                        }

                        if (State.Value)
                        {
                            target = GameObject.Find("MainScene/Canvas Main Menu/02_Manipulate/00_Chara/01_State");
                            i = target.GetComponent<RectTransform>();

                            i.offsetMin = i.offsetMin + new Vector2(0, -1 * 690) * Expand.Value;
                        }


                        if (Costume.Value)
                        {
                            target = GameObject.Find("MainScene/Canvas Main Menu/02_Manipulate/00_Chara/05_Costume/Image Menu/Scroll View");
                            i = target.GetComponent<RectTransform>();

                            i.offsetMin = i.offsetMin + new Vector2(0, -1 * 660) * Expand.Value;
                        }

                        if (Sound.Value)
                        {
                            target = GameObject.Find("MainScene/Canvas Main Menu/03_Sound/00_BGM Player/Scroll View");
                            i = target.GetComponent<RectTransform>();

                            i.offsetMin = i.offsetMin + new Vector2(0, -1 * 750) * Expand.Value;

                            target = GameObject.Find("MainScene/Canvas Main Menu/03_Sound/01_ENV Player/Scroll View");
                            i = target.GetComponent<RectTransform>();

                            i.offsetMin = i.offsetMin + new Vector2(0, -1 * 750) * Expand.Value;

                            target = GameObject.Find("MainScene/Canvas Main Menu/03_Sound/02_Outside Player/Scroll View");
                            i = target.GetComponent<RectTransform>();

                            i.offsetMin = i.offsetMin + new Vector2(0, -1 * 750) * Expand.Value;
                        }

                        // Besides being enlarged, the pose panel and its name field have their
                        // Image swapped for a RawImage with a flat colour.
                        if (Pose.Value)
                        {
                            target = GameObject.Find("MainScene/Canvas Main Menu/02_Manipulate/00_Chara/02_Kinematic/07_Pause");
                            i = target.GetComponent<RectTransform>();

                            i.offsetMin = i.offsetMin + new Vector2(0, -1 * 750) * Expand.Value;

                            // DestroyImmediate is used because Unity allows only one Graphic per
                            // GameObject. A deferred Destroy would still leave the Image in place
                            // when AddComponent runs below.
                            UnityEngine.Object.DestroyImmediate(target.GetComponent<Image>());
                            // The new RawImage has no texture, so the panel is filled only with
                            // this opaque dark grey.
                            RawImage fill = target.AddComponent<RawImage>();
                            fill.color = new Color(0.15f, 0.15f, 0.15f, 1);

                            // The same swap is applied to the name input's background, which
                            // becomes opaque black.
                            target = GameObject.Find("MainScene/Canvas Main Menu/02_Manipulate/00_Chara/02_Kinematic/07_Pause/Name/InputField (TMP) Name");
                            UnityEngine.Object.DestroyImmediate(target.GetComponent<Image>());
                            RawImage nameFill = target.AddComponent<RawImage>();
                            nameFill.color = new Color(0, 0, 0, 1);
                        }


                        // All four animation panels share the 690 base, so they grow by the same
                        // amount and their bottoms stay aligned.
                        if (Anim.Value)
                        {
                            target = GameObject.Find("MainScene/Canvas Main Menu/02_Manipulate/03_Anime/Favorite Panel");
                            i = target.GetComponent<RectTransform>();

                            i.offsetMin = i.offsetMin + new Vector2(0, -1 * 690) * Expand.Value;

                            target = GameObject.Find("MainScene/Canvas Main Menu/02_Manipulate/03_Anime/Group Panel");
                            i = target.GetComponent<RectTransform>();

                            i.offsetMin = i.offsetMin + new Vector2(0, -1 * 690) * Expand.Value;

                            target = GameObject.Find("MainScene/Canvas Main Menu/02_Manipulate/03_Anime/Category Panel");
                            i = target.GetComponent<RectTransform>();

                            i.offsetMin = i.offsetMin + new Vector2(0, -1 * 690) * Expand.Value;

                            target = GameObject.Find("MainScene/Canvas Main Menu/02_Manipulate/03_Anime/Anime Panel");
                            i = target.GetComponent<RectTransform>();

                            i.offsetMin = i.offsetMin + new Vector2(0, -1 * 690) * Expand.Value;
                        }
                    }

                    // This is set whether or not the panels were found, so a failed lookup is not
                    // retried until StartSceneHook resets the flag.
                    _customwindow = 1;
                }
            }

            /// <summary>
            /// Runs after the start scene's Start and resets the flag, so the next Awake applies
            /// the enlargement to the newly built menu.
            /// </summary>
            [HarmonyPostfix]
            [HarmonyPatch(typeof(DigitalCraft.StartScene), nameof(DigitalCraft.StartScene.Start))]
            public static void StartSceneHook()
            {
                if (_customwindow == 1)
                {
                    _customwindow = 0;
                }
            }
        }
    }
}
