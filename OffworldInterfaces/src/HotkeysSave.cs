/*
 * Reads and writes each mod's hotkey table as one XML file in the user data folder. The file holds
 * a Root element with one Mod element per mod, and each Mod has a ModName and a Hotkeys list of
 * Hotkey entries written as action=keys text. ReadXML turns the file back into a dictionary of
 * ActionKeyBindings keyed by mod name, and SaveXML rewrites the whole file from such a dictionary.
 * Both methods catch and log any exception instead of throwing it.
 */
using System;
using System.Linq;
using System.Xml;
using System.IO;
using System.Collections.Generic;

using OffworldInterfaces;

using UnityEngine;

[Serializable]
public static class HotkeysSave
{
    /// <summary>
    /// Begins with a slash because it is appended directly to the folder path, which has no
    /// trailing slash.
    /// </summary>
    private static string HotkeysFileName = "/Hotkeys.xml";

    private static string HotkeysFilePath
    {
        get
        {
            return GameFileIO.UserDataPath + HotkeysFileName;
        }
    }

    public static Dictionary<string, ActionKeyBindings> ReadXML()
    {
        return ReadXML( HotkeysFilePath );
    }

    /// <summary>
    /// Returns an empty dictionary when the file is absent or any exception occurs; a missing Root,
    /// ModName or Hotkeys element also throws, which discards the mods already read.
    /// </summary>
    public static Dictionary<string, ActionKeyBindings> ReadXML(string filePath)
    {
        try
        {
            Dictionary<string, ActionKeyBindings> allHotkeys = new Dictionary<string, ActionKeyBindings>();

            if (File.Exists(filePath))
            {
                using (FileStream hotkeysFileStream = new FileStream(filePath,
                           FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    XmlDocument hotkeysDocument = new XmlDocument();
                    // With a null resolver, the parser does not fetch external resources that the
                    // document refers to.
                    hotkeysDocument.XmlResolver = null;

                    hotkeysDocument.Load(hotkeysFileStream);

                    XmlNode gameNode = hotkeysDocument[ "Root" ];

                    // Children that are not Mod elements, such as the comment SaveXML writes, are
                    // skipped.
                    foreach (XmlNode mod in gameNode.ChildNodes)
                    {
                        if( mod.Name == "Mod" )
                        {
                            string modName = mod["ModName"].InnerText;

                            XmlNode hotkeysNode = mod.SelectSingleNode( "Hotkeys" );

                            ActionKeyBindings actionKeyBindings = new ActionKeyBindings();
                            
                            foreach (XmlNode hotkey in hotkeysNode.ChildNodes)
                            {
                                if( hotkey.Name != "Hotkey" )
                                    continue;

                                string k = hotkey.InnerText;

                                // Example: " Pause = P " gives ["Pause", "P"]; text with no '=' or
                                // with more than one '=' does not give exactly two parts and is
                                // dropped.
                                List<string> kvp = k.Split(new char[] { '=' }).Select(s => s.Trim()).ToList();

                                if( kvp.Count == 2 )
                                {
                                    // If the same action appears twice, the later entry replaces
                                    // the earlier one.
                                    actionKeyBindings[ kvp[0] ] = kvp[1];
                                }
                            }

                            // A repeated mod name likewise keeps only the last Mod element read.
                            allHotkeys[ modName ] = actionKeyBindings;
                        }
                    }
                }
            }

            return allHotkeys;
        }
        catch (Exception e)
        {
            Debug.LogException(e);
        }

        return new Dictionary<string, ActionKeyBindings>();
    }

    public static void SaveXML(Dictionary<string, ActionKeyBindings> allKeyBindings)
    {
        SaveXML( HotkeysFilePath, allKeyBindings );
    }

    /// <summary>
    /// FileMode.Create truncates any existing file, so the dictionary passed in must hold every
    /// mod's bindings, not just the one that changed.
    /// </summary>
    public static void SaveXML(string filePath, Dictionary<string, ActionKeyBindings> allKeyBindings)
    {
        try
        {
            using (FileStream hotkeysFileStream = new FileStream(filePath, FileMode.Create, FileAccess.Write, FileShare.None))
            {
                XmlWriterSettings oSettings = new XmlWriterSettings();

                oSettings.Indent = true;
                oSettings.IndentChars = ( "    " );

                XmlWriter hotkeysWriter = XmlWriter.Create(hotkeysFileStream, oSettings);

                hotkeysWriter.WriteStartDocument();
                hotkeysWriter.WriteComment("This file allows the editing of Hotkeys");
                hotkeysWriter.WriteStartElement("Root");

                foreach( KeyValuePair<string, ActionKeyBindings> kvp in allKeyBindings )
                {
                    hotkeysWriter.WriteStartElement( "Mod" );

                    XMLUtilities.WriteElementString(hotkeysWriter, "ModName", kvp.Key);

                    ActionKeyBindings actionKeyBindings = kvp.Value;

                    hotkeysWriter.WriteStartElement("Hotkeys");

                    foreach (KeyValuePair<string, string> actionKeyBinding in actionKeyBindings)
                    {
                        // Written in the action=keys form that ReadXML splits; a value that itself
                        // contains '=' would be dropped on load.
                        XMLUtilities.WriteElementString(hotkeysWriter, "Hotkey",  actionKeyBinding.Key + "=" + actionKeyBinding.Value );
                    }

                    hotkeysWriter.WriteEndElement();

                    hotkeysWriter.WriteEndElement();
                }

                hotkeysWriter.WriteEndElement();

                hotkeysWriter.WriteEndDocument();

                // Pushes the writer's buffered XML into the stream before the stream is closed.
                hotkeysWriter.Flush();
                hotkeysFileStream.Close();
            }

        }
        catch (Exception e)
        {
            Debug.LogException(e);
        }
    }
}
