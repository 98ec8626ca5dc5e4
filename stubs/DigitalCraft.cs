// Stand-in for the game's own classes, which can't run here: the start screen, and the main scene
// with a bare panel at each path that the plug-in looks up.
using System.Linq;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.UI;

namespace DigitalCraft
{
    public class DigitalCraft
    {
        public static readonly string[] Panels = new[]
        {
            "04_System/05_Screen Effect/Screen Effect",
            "04_System/00_Config/Option",
            "01_Add/00_Female/Image Menu/Scroll View",
            "01_Add/01_Male/Image Menu/Scroll View",
            "01_Add/03_Map/Image Background/Scroll View Map",
            "01_Add/05_Background/Image Background",
            "01_Add/06_Frame/Image Background",
            "02_Manipulate/00_Chara/01_State",
            "02_Manipulate/00_Chara/05_Costume/Image Menu/Scroll View",
            "03_Sound/00_BGM Player/Scroll View",
            "03_Sound/01_ENV Player/Scroll View",
            "03_Sound/02_Outside Player/Scroll View",
            "02_Manipulate/00_Chara/02_Kinematic/07_Pause",
            "02_Manipulate/00_Chara/02_Kinematic/07_Pause/Name/InputField (TMP) Name",
            "02_Manipulate/03_Anime/Favorite Panel",
            "02_Manipulate/03_Anime/Group Panel",
            "02_Manipulate/03_Anime/Category Panel",
            "02_Manipulate/03_Anime/Anime Panel",
        }.Select(path => "MainScene/Canvas Main Menu/" + path).ToArray();

        /// <summary>
        /// Enters the main scene, built afresh.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Awake()
        {
            GameObject.Scene.Clear();
            foreach (string path in Panels)
            {
                GameObject panel = GameObject.Scene[path] = new GameObject();
                panel.AddComponent<RectTransform>();
                panel.AddComponent<Image>();
            }
        }
    }

    public class StartScene
    {
        /// <summary>
        /// The start screen: the main scene is left.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Start() => GameObject.Scene.Clear();
    }
}
