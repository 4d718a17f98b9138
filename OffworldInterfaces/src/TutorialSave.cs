/*
 * Stores the completion flags as a binary file in the user data folder: a header string, an Int32
 * count, then one boolean per tutorial. Serialize overwrites the file. Deserialize always returns
 * an object; it is empty when the file is missing or its header or count does not check out.
 * Errors on either side are logged, not thrown.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

[Serializable()]
public class TutorialSave
{
    public List<bool> completedTutorials = new List<bool>();

    /// <summary>
    /// The leading slash is needed because the name is appended directly to UserDataPath.
    /// </summary>
    private static string TutorialFileName = "/TutorialSave.bin";
    private static string TutorialFileHeader = "TutorialSave";

    private static string TutorialFilePath
    {
        get
        {
            return GameFileIO.UserDataPath + TutorialFileName;
        }
    }

    public void Serialize()
    {
        try
        {
            // FileMode.Create replaces any existing file.
            using (Stream stream = new FileStream(TutorialFilePath, FileMode.Create, FileAccess.Write, FileShare.None))
            using (BinaryWriter writer = new BinaryWriter(stream))
            {
                writer.Write(TutorialFileHeader);
                // A null list is written as a count of 0.
                int count = (completedTutorials != null) ? completedTutorials.Count : 0;
                writer.Write(count);
                for (int i = 0; i < count; i++)
                {
                    writer.Write(completedTutorials[i]);
                }
            }
        }
        catch (Exception e)
        {
            Debug.LogError("Error while trying to serialize tutorial data: " + e.ToString());
        }
    }

    public static TutorialSave Deserialize()
    {
        TutorialSave save = null;

        try
        {
            if (File.Exists(TutorialFilePath))
            {
                using (Stream stream = new FileStream(TutorialFilePath, FileMode.Open, FileAccess.Read, FileShare.Read))
                using (BinaryReader reader = new BinaryReader(stream))
                {
                    // ReadString reads the length-prefixed string that Write(string) produced.
                    if (reader.ReadString() == TutorialFileHeader)
                    {
                        int count = reader.ReadInt32();
                        // Each boolean takes at least one byte, so a count above the file length
                        // or below zero marks a corrupt file and loads nothing.
                        if (count >= 0 && count <= stream.Length)
                        {
                            TutorialSave loaded = new TutorialSave();
                            for (int i = 0; i < count; i++)
                            {
                                loaded.completedTutorials.Add(reader.ReadBoolean());
                            }
                            // Assigned only after all flags are read, so a truncated file throws
                            // before this line and yields an empty save.
                            save = loaded;
                        }
                    }
                }
            }
        }
        catch (Exception e)
        {
            Debug.LogError("Error while trying to deserialize tutorial data: " + e.ToString());
        }

        if (save == null)
        {
            save = new TutorialSave();
        }

        return save;
    }
}
