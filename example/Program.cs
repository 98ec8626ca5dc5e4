using System;
using UnityEngine;
using UnityEngine.UI;

namespace Plugin
{
    public static class Program
    {
        /// <summary>
        /// Does the host's part: loads the plug-in as BepInEx does, then plays the start screen and the
        /// main scene twice, printing each panel after each main scene.
        /// </summary>
        public static void Main()
        {
            new Fix_StudioWindow().Load();
            for (int visit = 1; visit <= 2; visit++)
            {
                new DigitalCraft.StartScene().Start();
                new DigitalCraft.DigitalCraft().Awake();
                Console.WriteLine("Main scene, visit " + visit + ":");
                foreach (string path in DigitalCraft.DigitalCraft.Panels)
                {
                    GameObject target = GameObject.Find(path);
                    string graphic = target.GetComponent<RawImage>() ? "RawImage" : "Image";
                    Console.WriteLine($"  {path}  offsetMin {target.GetComponent<RectTransform>().offsetMin}  {graphic}");
                }
            }
        }
    }
}
