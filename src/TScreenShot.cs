// Saves a screenshot of the game to <persistent data>/<folder>/<name>.png.
using System.IO;
using UnityEngine;

public static class TScreenShot
{
    public static void CaptureScreen(string iFolder, string iName)
    {
        string _Folder = Path.Combine(Application.persistentDataPath, iFolder);
        // Creates the folder and any missing parents, doing nothing if it already exists, so the
        // screenshot has a place to be written.
        Directory.CreateDirectory(_Folder);
        string _Path = Path.Combine(_Folder, iName + ".png");
        Application.CaptureScreenshot(_Path);
        TDebug.Log("Screen shot : " + _Path);
    }
}
