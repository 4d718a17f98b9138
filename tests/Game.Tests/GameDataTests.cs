/*
 * Builds Infos and TextManager directly, with no app booted. It checks shipped values, text lookup
 * and markup, number formatting, and how a mod folder under UserDataPath replaces and adds entries
 * on LoadInfo. CatchErrors is the shared tool: it gathers the Error log lines raised while an
 * action runs, so failures that are only logged can be asserted on. ModPath, the current language
 * and Resources.RootPath are static, so the tests that change them restore them in finally.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using OffworldInterfaces;
using UnityEngine;
using Xunit;

// The game data and its texts, built as AppMain.Awake builds them: new Infos(), then new TextManager(infos).
public class GameDataTests
{
	/// <summary>
	/// Only LogType.Error messages are kept; warnings and plain logs are dropped. The finally
	/// detaches the listener even when the action throws. In that case the exception propagates and
	/// nothing is returned.
	/// </summary>
	static List<string> CatchErrors(Action action)
	{
		List<string> errors = new List<string>();
		Application.LogCallback listener = (condition, stackTrace, type) => { if (type == LogType.Error) errors.Add(condition); };
		Application.logMessageReceived += listener;
		try
		{
			action();
		}
		finally
		{
			Application.logMessageReceived -= listener;
		}
		return errors;
	}

	/// <summary>
	/// Fills the key's text with the arguments into a fresh builder and returns the result.
	/// </summary>
	static string Text(TextManager text, string key, params ITextVariable[] arguments)
	{
		return text.GetText(new StringBuilder(), key, arguments).ToString();
	}

	[Fact]
	public void ShippedDataReadsBackThroughInfosAndTexts()
	{
		// Clears any mod left selected, so the shipped data is read.
		ModPath.ClearMod();
		Infos infos = new Infos();
		TextManager text = new TextManager(infos);

		InfoBuilding farm = infos.building(infos.getType<BuildingType>("BUILDING_FARM"));
		ResourceType eGlass = infos.getType<ResourceType>("RESOURCE_GLASS");
		Assert.Equal(4, farm.maiResourceCost[(int)eGlass]);
		Assert.Equal(10, farm.miBaseCost);
		Assert.Equal("Iron", text.GetText(infos.resource(infos.getType<ResourceType>("RESOURCE_IRON")).meName));
		Assert.Equal(100, infos.Globals.SHARE_PURCHASE_SIZE);
		Assert.Equal(infos.getType<ResourceType>("RESOURCE_POWER"), infos.Globals.ENERGY_RESOURCE);

		// {N} is the N-th argument; a name text goes in as its parsed text
		Assert.Equal("Ann built the first Farm.", Text(text, "TEXT_BUILDING_FIRST_BUILT", "Ann".ToText(), text.GetParsedTextInfo(farm.meName)));
		// an unknown key reads as itself, without an error; an unknown type name logs one
		Assert.Empty(CatchErrors(() => Assert.Equal("TEXT_NO_SUCH_KEY", text.GetText("TEXT_NO_SUCH_KEY"))));
		Assert.Contains("Unknown game data type: BUILDING_NONE_SUCH", CatchErrors(() => Assert.Equal(BuildingType.NONE, infos.getType<BuildingType>("BUILDING_NONE_SUCH"))));
		// a language with no text of its own reads English
		try
		{
			// The language is static; it is put back in finally, or later tests would read German.
			TextManager.CurrentLanguage = LanguageType.GERMAN;
			Assert.Equal("Iron", text.GetText("TEXT_RESOURCE_IRON"));
		}
		finally
		{
			TextManager.CurrentLanguage = LanguageType.ENGLISH;
		}

		// keys that share a value are an ID each (LeftCommand and LeftApple are 310)
		KeyBinding hotkeys = new KeyBinding();
		// A comma separates bindings and + joins keys within one. So binding 0 is LeftCommand then
		// A, and LeftApple reads back as LeftCommand.
		infos.readHotkeys(hotkeys, "LeftCommand+A,LeftApple");
		Assert.Equal(new[] { KeyCode.LeftCommand, KeyCode.A }, hotkeys[0]);
		Assert.Equal(KeyCode.LeftCommand, hotkeys[1][0]);
	}

	[Fact]
	public void TextMarkupFillsVariablesAndChoosesForms()
	{
		StringBuilder output = new StringBuilder();
		// {N_…} takes the N-th argument, and <singular_N>…<plural>…<end> picks a form by argument
		// N. So 1 gives share, and 1000 gives shares, shown as 1,000 because of SHOW_THOUSAND.
		TextEntry entry = new TextEntry("{0_player_name} has bought {1_num} <singular_1>share<plural>shares<end> of {2_player_name}!");
		entry.Evaluate(output, LanguageType.ENGLISH, 0, "Ann".ToText(), 1.ToText(), "Bob".ToText());
		Assert.Equal("Ann has bought 1 share of Bob!", output.ToString());
		output.Clear();
		entry.Evaluate(output, LanguageType.ENGLISH, 0, "Ann".ToText(), 1000.ToText(NumberFormatOptions.SHOW_THOUSAND), "Bob".ToText());
		Assert.Equal("Ann has bought 1,000 shares of Bob!", output.ToString());

		// a gender choice, one nested in a plural choice; HTML left as it is; a missing argument kept as written
		output.Clear();
		// Argument 1 is marked PLURAL, so the plural branch runs. Inside it, argument 0's FEMALE
		// gender picks she. {2} has no argument and stays as written.
		new TextEntry("<b>{0}</b> <male_0>his<female>her<end> {1}: <singular_1>one<plural><male_0>he<female>she<end> has {1}<end> {2}")
			.Evaluate(output, LanguageType.ENGLISH, 0, "Eve".ToText(GenderType.FEMALE), "7".ToText(PluralType.PLURAL));
		Assert.Equal("<b>Eve</b> her 7: she has 7 {2}", output.ToString());

		// <br> becomes a newline and a style colour span becomes <color=…>. The icon img is
		// dropped, and the class-only span is removed around its text.
		Assert.Equal("a\n<b>b</b> <color=#FF0000>c</color> d", TextManager.ConvertMarkupToUnityUI("a<br><b>b</b> <span style='color:#FF0000'>c</span> <img class='icon' src='x'><span class='player-1'>d</span>"));
		// converting twice gives the same
		Assert.Equal("x\n<color=#00FF00>y</color>", TextManager.ConvertMarkupToUnityUI(TextManager.ConvertMarkupToUnityUI("x<br><span style='color:#00FF00'>y</span>")));
		Assert.Null(TextManager.ConvertMarkupToUnityUI(null));
	}

	[Fact]
	public void MoneyRatesSharesAndOrdinalsAsTheTextsShowThem()
	{
		// With the third and fourth flags set, the amount is shortened to k or M with a $. For
		// example, -12500 gives -$12.5k and 1234567 gives $1.2M.
		Assert.Equal("1,234,567", Utils.makeMoney(1234567));
		Assert.Equal("+500", Utils.makeMoney(500, true));
		Assert.Equal("-$12.5k", Utils.makeMoney(-12500, false, true, true));
		Assert.Equal("$1.2M", Utils.makeMoney(1234567, false, true, true));
		Assert.Equal("999", Utils.makeMoney(999, false, true));
		// Rates and shares are held in thousandths: 1500 shows +1.5 and 20500 shows 20.50. With
		// false, 1020600 is 1020.6, shown rounded as 1,021.
		Assert.Equal("+1.5", Utils.getRateString(1500));
		Assert.Equal("-0.25", Utils.getRateString(-250));
		Assert.Equal("20.50", Utils.getShareString(20500));
		Assert.Equal("1,021", Utils.getShareString(1020600, false));
		// 11, 12 and 13 take th, while 21 takes st. 112 ends in 12, so it takes th.
		Assert.Equal(new[] { "1st", "2nd", "3rd", "4th", "11th", "12th", "13th", "21st", "112th" }, new[] { 1, 2, 3, 4, 11, 12, 13, 21, 112 }.Select(i => Utils.AddOrdinal(i)));
	}

	[Fact]
	public void ModFolderReplacesAndAddsEntriesAfterLoadInfo()
	{
		// The process id in the folder name keeps test processes running at the same time apart.
		string mod = "GameDataTestMod" + Environment.ProcessId;
		string folder = GameFileIO.UserDataPath + "/Mods/" + mod;
		Directory.CreateDirectory(folder + "/Data");
		try
		{
			// The farm entry gives only its name, a cost and one resource cost. Every other field
			// should come out at its default after the replacement.
			File.WriteAllText(folder + "/Data/buildings.xml",
				"<Root><Entry><zType>BUILDING_FARM</zType><Name>TEXT_BUILDING_FARM</Name><iBaseCost>99</iBaseCost>" +
				"<ResourceCost><Pair><zIndex>RESOURCE_IRON</zIndex><iValue>3</iValue></Pair></ResourceCost></Entry>" +
				"<Entry><zType>BUILDING_GREENHOUSE</zType><iBaseCost>7</iBaseCost></Entry></Root>");
			ModPath.ClearMod();
			Infos infos = new Infos();
			// Counts listener calls, so the test sees that LoadInfo notifies once.
			int loads = 0;
			infos.AddListener(new InfosListenerAdapter(() => loads++));
			// The farm's index, the type count and the iron mine are taken before the mod is
			// selected, so they can be compared after the reload.
			BuildingType eFarm = infos.getType<BuildingType>("BUILDING_FARM");
			BuildingType eCount = infos.buildingsNum();
			InfoBuilding mine = infos.building(infos.getType<BuildingType>("BUILDING_IRON_MINE"));

			// SetMod only selects the folder; the data changes when LoadInfo runs.
			ModPath.SetMod(mod);
			infos.LoadInfo();
			Assert.Equal(1, loads);
			// the mod's entry replaces the shipped one (its index kept, none of the shipped fields left)
			Assert.Equal(eFarm, infos.getType<BuildingType>("BUILDING_FARM"));
			InfoBuilding farm = infos.building(eFarm);
			Assert.Equal(99, farm.miBaseCost);
			Assert.Equal(3, farm.maiResourceCost[(int)infos.getType<ResourceType>("RESOURCE_IRON")]);
			Assert.Equal(0, farm.maiResourceCost[(int)infos.getType<ResourceType>("RESOURCE_GLASS")]);
			Assert.Equal(string.Empty, farm.mzBuildingAsset);
			// a new type is added at the end; the shipped entries stay
			Assert.Equal(eCount, infos.getType<BuildingType>("BUILDING_GREENHOUSE"));
			Assert.Equal(eCount + 1, infos.buildingsNum());
			Assert.Equal(mine.miBaseCost, infos.building(infos.getType<BuildingType>("BUILDING_IRON_MINE")).miBaseCost);

			// a broken mod file logs the code's error and the shipped file is read
			File.WriteAllText(folder + "/Data/buildings.xml", "<Root><Entry>");
			ModPath.SetMod(mod);
			List<string> errors = CatchErrors(() => infos.LoadInfo());
			Assert.Contains(errors, e => e.Contains("while trying to load mod resource: Data/buildings"));
			// After the failed mod read, the farm has its shipped cost of 10 again and the added
			// type is gone.
			Assert.Equal(10, infos.building(eFarm).miBaseCost);
			Assert.Equal(eCount, infos.buildingsNum());
		}
		finally
		{
			ModPath.ClearMod();
			Directory.Delete(folder, true);
		}
	}

	[Fact]
	public void MissingOrBrokenDefaultFileGivesTheLoadersError()
	{
		Infos infos = new Infos();
		// With no default resource, the loader logs its error and the call then throws
		// NullReferenceException.
		List<string> errors = CatchErrors(() => Assert.Throws<NullReferenceException>(() => infos.openModdableXML("Data/noSuchList")));
		Assert.Contains(errors, e => e.Contains("Failed to load default resource: Data/noSuchList"));

		string root = Path.Combine(Path.GetTempPath(), "game-data-tests-" + Environment.ProcessId);
		Directory.CreateDirectory(root + "/Data");
		try
		{
			// The Entry element is never closed, so the XML reader fails with XmlException.
			File.WriteAllText(root + "/Data/brokenList.xml", "<Root><Entry><zType>X</zType></Root>");
			// RootPath makes Data/brokenList resolve to the file written here. It is set back to
			// null in finally.
			Resources.RootPath = root;
			Assert.Throws<XmlException>(() => infos.openModdableXML("Data/brokenList"));
		}
		finally
		{
			Resources.RootPath = null;
			Directory.Delete(root, true);
		}
	}
}
