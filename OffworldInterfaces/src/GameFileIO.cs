/*
 * Works out once, then caches, the per-user folder where game data files are kept. The first read
 * of UserDataPath picks a folder under the user's documents path on Windows or Mac, or Unity's
 * persistent data path on other platforms, then tries to create that folder. If creating it
 * throws, the error is logged and the persistent data path is used instead. Later reads return the
 * cached string without touching the disk.
 */
using System;
using System.IO;

using OffworldInterfaces;

using UnityEngine;

public static class GameFileIO
{
    /// <summary>
    /// Null means the path has not been worked out yet; InitializeUserDataPath is the only place
    /// that sets it.
    /// </summary>
    private static string userDataPath = null;

    public static string UserDataPath
    {
        get
        {
            InitializeUserDataPath();
            return userDataPath;
        }
    }

    private static void InitializeUserDataPath()
    {
        if (userDataPath == null)
        {
            // fallback on persistent data path
            userDataPath = Application.persistentDataPath;

            if (Version.IsWindows)
            {
                string docPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                userDataPath = FileUtilities.ConvertDirectorySlashes(docPath) + "/My Games/Offworld";
            }
            else if (Version.IsMac)
            {
                string docPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                userDataPath = FileUtilities.ConvertDirectorySlashes(docPath) + "/Library/Application Support/Offworld";
            }

            // Create the directory if it doesn't yet exist
            try
            {
                // A folder that already exists is left untouched, so repeated launches do not fail
                // here.
                if (!Directory.Exists(userDataPath))
                    Directory.CreateDirectory(userDataPath);
            }
            catch (Exception e)
            {
                Debug.LogError("Unable to create game data folder: " + e);

                // fallback on persistent data path
                userDataPath = Application.persistentDataPath;
            }
        }
    }
}
