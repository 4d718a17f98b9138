/*
 * Reports build version details and platform flags, and produces and reads the change-list data
 * shipped as resources. The version XML is read and cached on first use of VersionString, Buzzword
 * or IsInternalBuild. GenerateChangeListFile asks the p4 command for recent submitted changes and
 * parses the output into ChangeLists. It writes them as XML, then writes a version file built from
 * the DefaultVersion resource plus the highest change number. LoadChangeListFile reads that XML
 * back through ParseChangeListXML, which uses the same element names the writer emits.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml;
using System.Xml.Serialization;
using OffworldInterfaces;
using UnityEngine;

public static class Version
{
	#region Constants and Variables

	private const string CHANGE_LIST_FILENAME_SAVE = @"Assets/MarsGame/Prefabs/Resources/InternalData/ChangeList.xml";
	private const string CHANGE_LIST_FILENAME_LOAD = @"InternalData/ChangeList";
	private const string VERSION_FILENAME_SAVE = @"Assets/MarsGame/Prefabs/Resources/InternalData/Version.xml";
	private const string VERSION_FILENAME_LOAD = @"InternalData/Version";
	private const string DEFAULT_VERSION_FILENAME_LOAD = @"InternalData/DefaultVersion";
	private const int MAX_CHANGE_LISTS = 600;
	/// <summary>
	/// Stays null until the first property that needs it calls InitializeVersionData.
	/// </summary>
	private static VersionData versionData = null;

	#endregion Constants and Variables

	public static string VersionString
	{
		get
		{
			InitializeVersionData();
			return versionData.VersionString;
		}
	}

	public static string Buzzword
	{
		get
		{
			InitializeVersionData();
			return versionData.getSnazzyTitle();
		}
	}

	public static bool IsInternalBuild
	{
		get
		{
			InitializeVersionData();
			return versionData.internalBuild;
		}
	}

	public static bool IsWindows
	{
		get { return Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.WindowsEditor; }
	}

	public static bool IsMac
	{
		get { return Application.platform == RuntimePlatform.OSXPlayer || Application.platform == RuntimePlatform.OSXEditor; }
	}

	public static bool IsLinux
	{
		get { return Application.platform == RuntimePlatform.LinuxPlayer; }
	}

	public static bool IsStandAloneServer
	{
		// True only while the loaded scene is named ServerScreen.
		get { return Application.loadedLevelName == "ServerScreen"; }
	}

	private static void InitializeVersionData()
	{
		// The data is loaded only once. If the resource is missing, the contents are empty, so
		// ReadXML logs an exception and yields an all-zero VersionData, which is cached and never
		// retried.
		if (versionData == null)
		{
			string contents = LoadTextContents(VERSION_FILENAME_LOAD);
			using (StringReader reader = new StringReader(contents))
			{
				versionData = VersionData.ReadXML(reader);
				Debug.Log("Offworld Version: " + versionData.VersionString);
			}
		}
	}

	public static ChangeLists LoadChangeListFile()
	{
		string fileContents = LoadTextContents(CHANGE_LIST_FILENAME_LOAD);
		// Parse errors are logged inside the parser, which returns an empty or partly filled list
		// instead of throwing.
		ChangeLists changeLists = ParseChangeListXML(fileContents);
		return changeLists;
	}

	public static bool GenerateChangeListFile(bool isInternalBuild)
	{
		// If the command output is null, Regex.Matches throws inside the parser's try, and the
		// resulting empty list ends the method here.
		string perforceResult = GetPerforceChangelists(MAX_CHANGE_LISTS);
		ChangeLists perforceChangeLists = ParsePerforceChangeLists(perforceResult);

		if (perforceChangeLists.IsEmpty)
		{
			return false;
		}

		// The steps stop at the first failure. A change-list file already written stays on disk if
		// the version write fails later.
		if (!WriteChangeListXML(perforceChangeLists, CHANGE_LIST_FILENAME_SAVE))
		{
			return false;
		}

		string defaultVersionContents = LoadTextContents(DEFAULT_VERSION_FILENAME_LOAD);
		using (StringReader reader = new StringReader(defaultVersionContents))
		{
			VersionData versionData = VersionData.ReadXML(reader);
			// Only changeList and internalBuild are replaced; major and minor come from the
			// default file.
			versionData.changeList = perforceChangeLists.GetMaxChangeList();
			versionData.internalBuild = isInternalBuild;
			if (!WriteVersionXML(versionData, VERSION_FILENAME_SAVE))
			{
				return false;
			}
		}

		return true;
	}

	#region Helper Functions Functions

	private static string LoadTextContents(string filename)
	{
		// Resources.Load takes a path relative to a Resources folder without its extension, which
		// is why the _LOAD constants differ from the _SAVE asset paths.
		TextAsset asset = Resources.Load<TextAsset>(filename);
		if (asset == null)
		{
			Debug.LogError("Failed to load: " + filename);
			return string.Empty;
		}
		return asset.text;
	}

	private static bool WriteVersionXML(VersionData data, string filename)
	{
		FileUtilities.ValidateDirectoryExists(filename);
		// The file is opened for edit before it is overwritten; a null command result counts as
		// failure, and the file is left untouched.
		if (CommandUtilities.RunCommand("p4 -C none edit \"" + filename + "\"", string.Empty, RunCommandMode.CAPTURE_OUTPUT) == null)
		{
			return false;
		}

		// FileMode.Create replaces any existing file rather than appending to it.
		using (FileStream fileStream = new FileStream(filename, FileMode.Create, FileAccess.Write, FileShare.None))
		{
			return data.WriteXML(fileStream);
		}
	}

	private static bool WriteChangeListXML(ChangeLists changeLists, string filename)
	{
		FileUtilities.ValidateDirectoryExists(filename);
		if (CommandUtilities.RunCommand("p4 -C none edit \"" + filename + "\"", string.Empty, RunCommandMode.CAPTURE_OUTPUT) == null)
		{
			return false;
		}

		XmlWriterSettings settings = new XmlWriterSettings();
		settings.Indent = true;
		settings.NewLineOnAttributes = true;

		using (XmlWriter writer = XmlWriter.Create(filename, settings))
		{
			writer.WriteStartDocument();
			writer.WriteStartElement(@"Root");
			// Layout is Root/Entry/{Number, Date, Author, Description/Line}, the names
			// ParseChangeListXML reads.
			foreach (ChangeListEntry entry in changeLists)
			{
				writer.WriteStartElement(@"Entry");
				writer.WriteElementString(@"Number", entry.Number.ToString());
				writer.WriteElementString(@"Date", entry.Date);
				writer.WriteElementString(@"Author", entry.Author);
				writer.WriteStartElement(@"Description");
				foreach (string line in entry.Description)
				{
					writer.WriteElementString(@"Line", line);
				}
				writer.WriteEndElement();
				writer.WriteEndElement();
			}
			writer.WriteEndElement();
			writer.WriteEndDocument();
			writer.Flush();
			writer.Close();
		}

		return true;
	}

	private static ChangeLists ParseChangeListXML(string fileContents)
	{
		ChangeLists list = new ChangeLists();
		try
		{
			XmlDocument doc = new XmlDocument();
			// With no resolver, LoadXml does not fetch external resources referenced by the
			// document.
			doc.XmlResolver = null;
			doc.LoadXml(fileContents);
			// A missing Root, Number, Date or Author element causes a NullReferenceException,
			// which is caught below. Entries added before it stay in the returned list.
			XmlElement root = doc[@"Root"];
			XmlNodeList entries = root.SelectNodes(@"Entry");
			foreach (XmlNode entryNode in entries)
			{
				string numberString = entryNode[@"Number"].InnerText;
				// A non-numeric Number throws FormatException, which is handled by the same catch.
				int number = Convert.ToInt32(numberString);
				string date = entryNode[@"Date"].InnerText;
				string author = entryNode[@"Author"].InnerText;
				List<string> description = new List<string>();
				XmlNodeList lines = entryNode.SelectNodes(@"Description/Line");
				foreach (XmlNode lineNode in lines)
				{
					description.Add(lineNode.InnerText);
				}

				list.Add(new ChangeListEntry(number, date, author, description));
			}
		}
		catch (Exception e)
		{
			UnityEngine.Debug.LogException(e);
		}
		return list;
	}

	private static string GetPerforceChangelists(int count)
	{
		// -m is max count.  requesting files in current directory.
		string path = Directory.GetCurrentDirectory() + @"\...#have";
		// The quotes keep the path as one argument if the directory contains spaces.
		path = '"' + path + '"';
		// Using -l gives full multi-line descriptions, which ParsePerforceChangeLists splits into
		// lines.
		string result = CommandUtilities.RunCommand("p4 -C none changes -m " + count + " -s submitted -i -l " + path, string.Empty, RunCommandMode.CAPTURE_OUTPUT);

		return result;
	}

	private static ChangeLists ParsePerforceChangeLists(string text)
	{
		ChangeLists list = new ChangeLists();

		try
		{
			// Each header yields number, date and author as runs without whitespace; "Change 812
			// on D by A" gives 812, "D" and "A".
			Regex regex = new Regex(@"(?<whole>Change (?<number>\d+) on (?<date>\S+) by (?<author>\S+))", RegexOptions.Multiline);
			MatchCollection matches = regex.Matches(text);
			for (int i = 0; i < matches.Count; i++)
			{
				Match current = matches[i];
				GroupCollection groups = current.Groups;

				int number = Convert.ToInt32(groups[@"number"].Value);
				string dateText = groups[@"date"].Value;
				string author = groups[@"author"].Value;

				// An entry's description runs from the end of its header to the start of the next
				// header, or to the end of the text. For headers at 0 (length 30) and 200, it is
				// characters 30 to 199.
				int startIndex = groups[@"whole"].Index + groups[@"whole"].Length;
				int endIndex = text.Length;
				if (i + 1 < matches.Count)
				{
					Match next = matches[i + 1];
					endIndex = next.Groups[@"whole"].Index;
				}
				string desc = text.Substring(startIndex, endIndex - startIndex);
				List<string> description = ParseDescription(desc);

				list.Add(new ChangeListEntry(number, dateText, author, description));
			}
		}
		catch (Exception e)
		{
			UnityEngine.Debug.LogException(e);
		}

		return list;
	}

	private static List<string> ParseDescription(string text)
	{
		// Trimming also removes the '\r' left by CRLF output, and blank lines are dropped.
		List<string> list = text
			.Split('\n')
			.Select(l => l.Trim())
			.Where(l => l.Length > 0)
			.ToList();
		return list;
	}
	#endregion
}

/// <summary>
/// XmlSerializer needs the public parameterless constructor and serializes the public fields as
/// elements.
/// </summary>
[Serializable]
public class VersionData
{
	public int major;
	public int minor;
	public int changeList;
	public bool internalBuild;

	public VersionData()
	{
	}

	public VersionData(int major, int minor, int changeList, bool internalBuild)
	{
		this.major = major;
		this.minor = minor;
		this.changeList = changeList;
		this.internalBuild = internalBuild;
	}

	public string VersionString
	{
		// Major 1, minor 4, changeList 812 and an internal build give "1.4.812i".
		get { return this.major + @"." + this.minor + @"." + this.changeList + (this.internalBuild ? @"i" : string.Empty); }
	}

	#region Serialization Methods

	/// <summary>
	/// Writes version data to an XML file.
	/// </summary>
	/// <param name="output">FileStream to write version data to.</param>
	/// <returns>True if the save was successful.</returns>
	public bool WriteXML(FileStream output)
	{
		try
		{
			XmlWriterSettings settings = new XmlWriterSettings();
			settings.Indent = true;
			XmlWriter writer = XmlWriter.Create(output, settings);
			XmlSerializer serializer = new XmlSerializer(typeof (VersionData));
			serializer.Serialize(writer, this);

			return true;
		}
		catch (Exception e)
		{
			UnityEngine.Debug.LogException(e);
			return false;
		}
	}

	/// <summary>
	/// Reads version data from XML.
	/// </summary>
	/// <param name="input">StringReader to read version XML from.</param>
	/// <returns>The read version data, or default version data if the read failed.</returns>
	public static VersionData ReadXML(StringReader input)
	{
		try
		{
			XmlSerializer serializer = new XmlSerializer(typeof (VersionData));
			VersionData result = (VersionData) serializer.Deserialize(input);
			return result;
		}
		catch (Exception e)
		{
			UnityEngine.Debug.LogException(e);
			// On failure, it returns zeros and false, so VersionString becomes "0.0.0".
			return new VersionData();
		}
	}

	public string getSnazzyTitle()
	{
		// The minor number is passed as the text argument for the buzzword string.
		return AppMain.TEXT("TEXT_PUBLIC_BUILD_BUZZWORD", this.minor.ToText());
	}

	#endregion // Serialization
}
