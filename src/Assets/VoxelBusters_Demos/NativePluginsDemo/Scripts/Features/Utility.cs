/*
 * Captures a screenshot when the component starts and gives the path where that file is looked
 * for.
 */
namespace VoxelBusters.NativePlugins.Demo
{
    using UnityEngine;
    using VoxelBusters.NativePlugins;
    using System.IO;

    public class Utility : MonoBehaviour {
        
        void Start () {
            Application.CaptureScreenshot ("Screenshot.png");
        }
        
        
        public static string GetScreenshotPath ()
        {
            // Joins the same file name onto persistentDataPath.
            return Path.Combine (Application.persistentDataPath, "Screenshot.png");
        }
    }
}
