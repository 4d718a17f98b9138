/*
 * Stores change-list entries, each with a number, date, author and description lines, and answers
 * searches over them. Both queries rely on DescriptionFiltered. It treats the filter text as
 * literal, case-insensitive text. It keeps only the lines that contain it, removes the match and
 * trims what is left. GetChangeLists returns the numbers of entries outside an exclusion set that
 * have at least one matching line. GetChangeListDescriptions returns those matching lines for
 * entries inside an inclusion set.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using OffworldInterfaces;

public class ChangeLists : IEnumerable, IEnumerable<ChangeListEntry>
{
	#region Data

	private List<ChangeListEntry> changeLists = new List<ChangeListEntry>();

	#endregion // Data

	#region Public Methods

	public int Count
	{
		get { return this.changeLists.Count; }
	}

	public bool IsEmpty
	{
		get { return this.changeLists.Count == 0; }
	}

	public void Add(ChangeListEntry entry)
	{
		this.changeLists.Add(entry);
	}

	public int GetMaxChangeList()
	{
		// DefaultIfEmpty(0) makes an empty collection return 0 instead of Max throwing; entries
		// 101, 250 and 180 give 250.
		return this.changeLists.Select(c => c.Number).DefaultIfEmpty(0).Max();
	}

	public List<int> GetChangeLists(List<int> excludeChanges, string filterText)
	{
		// Regex.Escape makes characters such as '.' match only themselves, so "1.2" does not match
		// "1x2".
		string pattern = Regex.Escape(filterText);
		// Keying each number on itself gives fast lookups; a duplicate number in excludeChanges
		// makes ToDictionary throw ArgumentException.
		Dictionary<int, int> excludeDictionary = excludeChanges.ToDictionary(i => i);
		List<int> result = this.changeLists
			.Where(c => excludeDictionary.ContainsKey(c.Number) == false)
			.Where(c => c.DescriptionFiltered(pattern, verbose: false).Any())
			.Select(c => c.Number)
			.ToList();
		return result;
	}

	public List<string> GetChangeListDescriptions(List<int> includeChanges, string filterText, bool verbose)
	{
		string pattern = Regex.Escape(filterText);
		Dictionary<int, int> includeDictionary = includeChanges.ToDictionary(i => i);
		List<string> result = this.changeLists
			.Where(c => includeDictionary.ContainsKey(c.Number) == true)
			.SelectMany(c => c.DescriptionFiltered(pattern, verbose))
			.ToList();
		return result;
	}

	#endregion // Public Methods

	#region Enumerator

	public IEnumerator<ChangeListEntry> GetEnumerator()
	{
		return this.changeLists.GetEnumerator();
	}

	IEnumerator IEnumerable.GetEnumerator()
	{
		return GetEnumerator();
	}

	#endregion Enumerator
}

public class ChangeListEntry
{
	// Data
	private int number;
	private string date;
	private string author;
	private List<string> description;

	// Constructor
	public ChangeListEntry(int number, string date, string author, List<string> description)
	{
		this.number = number;
		this.date = date;
		this.author = author;
		this.description = description;
	}

	#region Getters

	public int Number
	{
		get { return this.number; }
	}

	public string Date
	{
		get { return this.date; }
	}

	public string Author
	{
		get { return this.author; }
	}

	public List<string> Description
	{
		get { return this.description; }
	}

	public IEnumerable<string> DescriptionFiltered(string regexPattern, bool verbose)
	{
		string prefix = verbose ? this.number + ": " : string.Empty;
		// The query is lazy. With pattern "fix", verbose on and number 42, the line "Fix crash "
		// matches, "Fix" is removed, and the result is "42: crash".
		return this.description
			.Where(l => Regex.IsMatch(l, regexPattern, RegexOptions.IgnoreCase))
			.Select(l => Regex.Replace(l, regexPattern, string.Empty, RegexOptions.IgnoreCase))
			.Select(l => prefix + l.Trim());
	}

	#endregion getters

	public override string ToString()
	{
		return this.number + " " + this.date + " " + this.author + " " + ListUtilities.ToString<string>(this.description);
	}
}
