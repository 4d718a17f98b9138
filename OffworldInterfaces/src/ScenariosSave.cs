using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System.Xml;

/// <summary>
/// Maps scenario name to best score for one mod.
/// </summary>
public class ScenariosSaveData : Dictionary<string, int>
{
    
}

/// <summary>
/// Keeps each mod's best scenario scores, keyed by mod name. The constructor loads the file, and
/// every update rewrites the whole file; a file that could not be read is kept beside it as
/// ScenariosSave.bin.unreadable.
/// </summary>
[System.Serializable]
public class ScenariosSave
{
    private Dictionary<string, ScenariosSaveData> modScenariosData = new Dictionary<string, ScenariosSaveData>();
    private bool saveFileUnreadable = false;
    private static string ScenariosSaveFileName = "/ScenariosSave.bin";
    private static string ScenariosSaveFilePath { get { return GameFileIO.UserDataPath + ScenariosSaveFileName; } }

    #region Public Methods

    public ScenariosSave()
    {
        ReadSave();
    }

    /// <summary>
    /// The empty map returned for an unknown mod is not stored, so changes made to it are never
    /// saved.
    /// </summary>
    public ScenariosSaveData GetModScenarioData(string modName)
    {
        // Return the data of the mod if it exists.        
        if (modScenariosData.ContainsKey(modName))
        {            
            return modScenariosData[modName];
        }

        // Otherwise, we'll want to return an empty map data.
        return new ScenariosSaveData();
    }


    /// <summary>
    /// Overloads without a mod name use the key "NONE".
    /// </summary>
    public bool IsScenarioComplete(string scenarioName)
    {
        return IsScenarioComplete("NONE", scenarioName);
    }

    public bool IsScenarioComplete(string modName, string scenarioName)
    {
        return modScenariosData.ContainsKey(modName) && modScenariosData[modName].ContainsKey(scenarioName);
    }

    public int GetScenarioScore(string scenarioName)
    {
        return GetScenarioScore("NONE", scenarioName);
    }

    public int GetScenarioScore(string modName, string scenarioName)
    {
        if (IsScenarioComplete(modName, scenarioName))
        {
            return modScenariosData[modName][scenarioName];
        }

        // Return -1; this will be considered that this scenario is not beaten.
        return -1;
    }

    /// <summary>
    /// Creates the mod entry on first use. An existing score is kept if it is higher, so a worse
    /// result never lowers the record.
    /// </summary>
    public void UpdateScenarioData(string modName, string scenarioName, int score)
    {
        if (!modScenariosData.ContainsKey(modName))
        {
            modScenariosData[modName] = new ScenariosSaveData();
        }

        // Update the score if a better one comes along. Becareful that since GetScore could
        // return -1, our scores might be negative.
        if (modScenariosData[modName].ContainsKey(scenarioName))
        {
            modScenariosData[modName][scenarioName] = System.Math.Max(modScenariosData[modName][scenarioName], score);
        }
        else
        {
            modScenariosData[modName][scenarioName] = score;
        }
            

        // Save this out.
        SaveScenarios();
    }
    #endregion

    #region Serialized Methods
    public void ReadSave()
    {
        modScenariosData = ReadSave(ScenariosSaveFilePath);        
    }

	/// <summary>
	/// Returns an empty map when the file is missing. Any error, such as a missing ModName or
	/// Completed node or a score that is not an integer, is logged and discards every mod read so
	/// far.
	/// </summary>
	public Dictionary<string, ScenariosSaveData> ReadSave(string filePath)
	{
        saveFileUnreadable = false;
        try
        {
            Dictionary<string, ScenariosSaveData> newModScenariosData = new Dictionary<string, ScenariosSaveData>();
            // check to see if the file exists.
            if (File.Exists(filePath) == false)
            {
                return newModScenariosData;
            }

            using (FileStream fileStream = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                XmlDocument document = new XmlDocument();
                // With no resolver, external DTDs and entities named in the file are not fetched.
                document.XmlResolver = null;
                document.Load(fileStream);

                // Retrieves our data.
                XmlNode documentNode = document["ScenariosSave"];

                // Children not named Mod are ignored. A repeated mod name or scenario name keeps
                // the last one read.
                foreach (XmlNode modDataNode in documentNode.ChildNodes)
                {
                    // We want to go throug each individual mod.
                    if (modDataNode.Name == "Mod")
                    {
                        // This is our scores.                    
                        ScenariosSaveData scenariosSaveData = new ScenariosSaveData();

                        // The name of the mod.
                        string modName = modDataNode["ModName"].InnerText;

                        // Now go through and read all the scenarios that have been passed.
                        XmlNode scenariosDataNode = modDataNode.SelectSingleNode("Completed");

                        // Go through each scenario.
                        foreach (XmlNode scenarioDataNode in scenariosDataNode.ChildNodes)
                        {
                            if (scenarioDataNode.Name != "Scenario") // We only want scenarios here. Skip the rest.
                            {
                                continue;
                            }

                            // Read our scenario name, and score.
                            string scenarioName = scenarioDataNode["Name"].InnerText;
                            int score = System.Convert.ToInt32(scenarioDataNode["Score"].InnerText);

                            scenariosSaveData[scenarioName] = score;
                        }

                        // Finally, update the mod save data...
                        // This ensures that if we have an empty mod in scenarios, because we are yet to
                        // pass a single scenario, it will still show a mod name, which will pre-populate
                        // our scenario select with the new mod
                        newModScenariosData[modName] = scenariosSaveData;
                    }
                }
            }
            return newModScenariosData;
        }
        catch (System.Exception e)
        {
            Debug.LogException(e);
            saveFileUnreadable = true;
            return new Dictionary<string, ScenariosSaveData>();
        }
	}

    public void SaveScenarios()
    {        
        if (saveFileUnreadable)
        {
            // Read the stored file again and merge its scores in before writing; a file that still
            // cannot be read is copied aside first.
            Dictionary<string, ScenariosSaveData> stored = ReadSave(ScenariosSaveFilePath);
            if (saveFileUnreadable)
            {
                try
                {
                    File.Copy(ScenariosSaveFilePath, ScenariosSaveFilePath + ".unreadable", true);
                }
                catch (System.Exception e)
                {
                    Debug.LogException(e);
                    return;
                }
                saveFileUnreadable = false;
            }
            foreach (KeyValuePair<string, ScenariosSaveData> modData in stored)
            {
                if (!modScenariosData.ContainsKey(modData.Key))
                {
                    modScenariosData[modData.Key] = new ScenariosSaveData();
                }
                ScenariosSaveData current = modScenariosData[modData.Key];
                foreach (KeyValuePair<string, int> entry in modData.Value)
                {
                    current[entry.Key] = current.ContainsKey(entry.Key) ? System.Math.Max(current[entry.Key], entry.Value) : entry.Value;
                }
            }
        }
        SaveScenarios(ScenariosSaveFilePath, modScenariosData);
    }

    public void SaveScenarios(string filePath, Dictionary<string, ScenariosSaveData> scenarioData)
    {
        try
        {
            // FileMode.Create truncates the previous file, so the whole map must be written each
            // time.
            using (FileStream fileStream = new FileStream(filePath, FileMode.Create, FileAccess.Write, FileShare.None))
            {
                XmlWriterSettings settings = new XmlWriterSettings();
                settings.Indent = true;
                settings.IndentChars = "    ";
                // The layout must match ReadSave: ScenariosSave, then Mod with ModName and
                // Completed, then Scenario with Name and Score.
                XmlWriter writer = XmlWriter.Create(fileStream, settings);
                writer.WriteStartDocument();
                writer.WriteStartElement("ScenariosSave");
                foreach (KeyValuePair<string, ScenariosSaveData> modData in scenarioData)
                {
                    writer.WriteStartElement("Mod");
                    XMLUtilities.WriteElementString(writer, "ModName", modData.Key);
                    // Write out our individual scores.
                    writer.WriteStartElement("Completed");
                    foreach (KeyValuePair<string, int> scenarioEntry in modData.Value)
                    {
                        writer.WriteStartElement("Scenario");
                        XMLUtilities.WriteElementString(writer, "Name", scenarioEntry.Key);
                        XMLUtilities.WriteElementString(writer, "Score", scenarioEntry.Value.ToString());
                        writer.WriteEndElement();
                    }
                    // This closes Completed; the next call closes Mod.
                    writer.WriteEndElement();

                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
                writer.WriteEndDocument();
                // The writer buffers its output, so it is flushed before the stream is closed.
                writer.Flush();
                fileStream.Close();
            }
        }
        catch (System.Exception e)
        {
            Debug.LogException(e);
        }
    }
    #endregion
}
