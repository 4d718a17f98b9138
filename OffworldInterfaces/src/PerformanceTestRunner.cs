using UnityEngine;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;
using OffworldInterfaces;
using Debug = UnityEngine.Debug;

/// <summary>
/// Times each basic operation over a fixed number of iterations on Start and logs the cost per
/// iteration in nanoseconds, net of the measured empty-loop overhead.
/// </summary>
public class PerformanceTestRunner : MonoBehaviour
{
	#region Constants and Variables

	// How many iterations of the test function we'll do.
	private const int cITERATIONS_PER_RUN = 100000;

	// Determined at initilization. If this is 0, this might just be too fast on the current
	// platform and CPU. We need to do a test and remove the approximate number of ticks
	// the processor takes to handle our stopwatch and looping.
	private double cOVERHEAD_PER_ITERATION = 0;

	#endregion // Constants and Variables

	#region Unity Methods

	private void Start()
	{
		// Must run before any test, because PrintResults subtracts this value from every timing;
		// the overhead run itself is printed while this is still 0, so it shows the raw loop cost.
		cOVERHEAD_PER_ITERATION = CalculateOverheadPerIteration();
		// Each test runs synchronously inside Start, so the frame stalls until all of them finish.
		RunMathTest();
		RunListTest();
		RunDictionaryTest();
		RunEnumerableTest();
		RunTextTest();
		RunRefTest();
		RunDynamicExpressionTest();
	}

	#endregion // Unity Methods

	#region Internal Methods

	// Calculate the number of ticks the processor takes while processing our stopwatch and for
	// loop when there's no function call to test.
	private double CalculateOverheadPerIteration()
	{
		Stopwatch stopwatch = new Stopwatch();
		stopwatch.Start();

		for (int i = 0; i < cITERATIONS_PER_RUN; i++)
		{
			// Do nothing;
		}

		stopwatch.Stop();

		// Print results for a sanity check.
		PrintResults(stopwatch, "overheadPerIteration", cITERATIONS_PER_RUN);

		// We're finished;
		return stopwatch.Elapsed.TotalSeconds / cITERATIONS_PER_RUN;
	}

	private void RunMathTest()
	{
		{
			// We store ourselves a stopwatch to profile.
			Stopwatch stopwatch = new Stopwatch();

			// Start profiling.
			stopwatch.Start();
			// The accumulated total is never read, so the timing can include only the increment
			// that survives the optimizer.
			int total = 0;

			for (int i = 0; i < cITERATIONS_PER_RUN; i++)
			{
				++total; // int++
			}

			// Stop profiling, print results.
			stopwatch.Stop();
			PrintResults(stopwatch, "int++", cITERATIONS_PER_RUN);
		}

		{
			// We store ourselves a stopwatch to profile.
			Stopwatch stopwatch = new Stopwatch();

			// Start profiling.
			stopwatch.Start();
			// The product becomes 0 on the first pass (i starts at 0), so the rest of the loop
			// multiplies by zero.
			int total = 1;

			for (int i = 0; i < cITERATIONS_PER_RUN; i++)
			{
				total *= i; // int * int
			}

			// Stop profiling, print results.
			stopwatch.Stop();
			PrintResults(stopwatch, "int * int", cITERATIONS_PER_RUN);
		}

		{
			// We store ourselves a stopwatch to profile.
			Stopwatch stopwatch = new Stopwatch();

			// Start profiling.
			stopwatch.Start();
			// The loop starts at 1 so that i is never a zero divisor; total grows every pass and
			// can overflow, which wraps silently in unchecked int arithmetic.
			int total = 100;

			for (int i = 1; i <= cITERATIONS_PER_RUN; i++)
			{
				total += total / i; // int / int
			}

			// Stop profiling, print results.
			stopwatch.Stop();
			PrintResults(stopwatch, "int / int", cITERATIONS_PER_RUN);
		}

		{
			// We store ourselves a stopwatch to profile.
			Stopwatch stopwatch = new Stopwatch();

			// Start profiling.
			stopwatch.Start();
			// The loop starts at 1 so that i is never zero for the modulo.
			int total = 1;

			for (int i = 1; i <= cITERATIONS_PER_RUN; i++)
			{
				total += total % i; // int % int
			}

			// Stop profiling, print results.
			stopwatch.Stop();
			PrintResults(stopwatch, "int % int", cITERATIONS_PER_RUN);
		}

		{
			// We store ourselves a stopwatch to profile.
			Stopwatch stopwatch = new Stopwatch();

			// Start profiling.
			stopwatch.Start();
			// Adding an int to an enum works in C# through the enum's underlying type, which is
			// the operation being timed here.
			ResourceType total = default(ResourceType);

			for (int i = 0; i < cITERATIONS_PER_RUN; i++)
			{
				// Something expensive in .NET 3.5. Fast in 4.0?
				total += 5;
			}

			// Stop profiling, print results.
			stopwatch.Stop();
			PrintResults(stopwatch, "(ResourceType) i", cITERATIONS_PER_RUN);
		}
	}

	/// <summary>
	/// Each block fills a 10-entry dictionary outside the timed section, then times repeated
	/// lookups of the same key.
	/// </summary>
	private void RunDictionaryTest()
	{
		// We store ourselves a stopwatch to profile.
		{
			Stopwatch stopwatch = new Stopwatch();
			Dictionary<int, int> test = new Dictionary<int, int>();
			for (int i = 0; i < 10; i++)
			{
				test[i] = i;
			}

			// Start profiling.
			stopwatch.Start();
			int total = 0;
			for (int i = 0; i < cITERATIONS_PER_RUN; i++)
			{
				// Something expensive in .NET 3.5. Fast in 4.0?
				total += test[5];
			}

			// Stop profiling, print results.
			stopwatch.Stop();
			PrintResults(stopwatch, "dictionary[int]", cITERATIONS_PER_RUN);
		}

		// We store ourselves a stopwatch to profile.
		{
			Stopwatch stopwatch = new Stopwatch();
			// The int loop counter converts implicitly to float keys 0 to 9, so the 5.0f lookup
			// finds the entry.
			Dictionary<float, int> test = new Dictionary<float, int>();
			for (int i = 0; i < 10; i++)
			{
				test[i] = i;
			}

			// Start profiling.
			stopwatch.Start();
			int total = 0;
			for (int i = 0; i < cITERATIONS_PER_RUN; i++)
			{
				// Something expensive in .NET 3.5. Fast in 4.0?
				total += test[5.0f];
			}

			// Stop profiling, print results.
			stopwatch.Stop();
			PrintResults(stopwatch, "dictionary[float]", cITERATIONS_PER_RUN);
		}

		// We store ourselves a stopwatch to profile.
		{
			Stopwatch stopwatch = new Stopwatch();
			Dictionary<double, int> test = new Dictionary<double, int>();
			for (int i = 0; i < 10; i++)
			{
				test[i] = i;
			}

			// Start profiling.
			stopwatch.Start();
			int total = 0;
			for (int i = 0; i < cITERATIONS_PER_RUN; i++)
			{
				// Something expensive in .NET 3.5. Fast in 4.0?
				total += test[5.0];
			}

			// Stop profiling, print results.
			stopwatch.Stop();
			PrintResults(stopwatch, "dictionary[double]", cITERATIONS_PER_RUN);
		}

		// We store ourselves a stopwatch to profile.
		{
			Stopwatch stopwatch = new Stopwatch();
			Dictionary<string, int> test = new Dictionary<string, int>();
			for (int i = 0; i < 10; i++)
			{
				// The keys are "0" to "9", so the lookup of "5" hits an existing entry.
				test[string.Empty + i] = i;
			}

			// Start profiling.
			stopwatch.Start();
			int total = 0;
			for (int i = 0; i < cITERATIONS_PER_RUN; i++)
			{
				// Something expensive in .NET 3.5. Fast in 4.0?
				total += test["5"];
			}

			// Stop profiling, print results.
			stopwatch.Stop();
			PrintResults(stopwatch, "dictionary[string]", cITERATIONS_PER_RUN);
		}

		// We store ourselves a stopwatch to profile.
		{
			Stopwatch stopwatch = new Stopwatch();
			// Without a comparer the dictionary uses the default equality comparer for the enum
			// key; the next two blocks time the alternatives.
			Dictionary<ResourceType, int> test = new Dictionary<ResourceType, int>();
			for (int i = 0; i < 10; i++)
			{
				test[(ResourceType) i] = i;
			}

			// Start profiling.
			stopwatch.Start();
			int total = 0;
			ResourceType key = (ResourceType) 5;
			for (int i = 0; i < cITERATIONS_PER_RUN; i++)
			{
				// Something expensive in .NET 3.5. Fast in 4.0?
				total += test[key];
			}

			// Stop profiling, print results.
			stopwatch.Stop();
			PrintResults(stopwatch, "dictionary[ResourceType]", cITERATIONS_PER_RUN);
		}

		// We store ourselves a stopwatch to profile.
		{
			Stopwatch stopwatch = new Stopwatch();
			// Hashes by the enum's int value and compares with ==, so lookups here give the same
			// results as the default comparer.
			Dictionary<ResourceType, int> test = new Dictionary<ResourceType, int>(new ResourceTypeComparer());
			for (int i = 0; i < 10; i++)
			{
				test[(ResourceType) i] = i;
			}

			// Start profiling.
			stopwatch.Start();
			int total = 0;
			ResourceType key = (ResourceType) 5;
			for (int i = 0; i < cITERATIONS_PER_RUN; i++)
			{
				// Something expensive in .NET 3.5. Fast in 4.0?
				total += test[key];
			}

			// Stop profiling, print results.
			stopwatch.Stop();
			PrintResults(stopwatch, "dictionary[ResourceType], w/ResourceTypeComparer", cITERATIONS_PER_RUN);
		}

		// We store ourselves a stopwatch to profile.
		{
			Stopwatch stopwatch = new Stopwatch();
			Dictionary<ResourceType, int> test = new Dictionary<ResourceType, int>(EnumComparer<ResourceType>.Instance);
			for (int i = 0; i < 10; i++)
			{
				test[(ResourceType) i] = i;
			}

			// Start profiling.
			stopwatch.Start();
			int total = 0;
			ResourceType key = (ResourceType) 5;
			for (int i = 0; i < cITERATIONS_PER_RUN; i++)
			{
				// Something expensive in .NET 3.5. Fast in 4.0?
				total += test[key];
			}

			// Stop profiling, print results.
			stopwatch.Stop();
			PrintResults(stopwatch, "dictionary[ResourceType], w/EnumComparer", cITERATIONS_PER_RUN);
		}
	}

	/// <summary>
	/// The 10 elements are added before timing starts, so index 5 is always in range.
	/// </summary>
	private void RunListTest()
	{
		// We store ourselves a stopwatch to profile.
		{
			Stopwatch stopwatch = new Stopwatch();
			List<int> test = new List<int>();
			for (int i = 0; i < 10; i++)
			{
				test.Add(i);
			}

			// Start profiling.
			stopwatch.Start();
			int total = 0;

			for (int i = 0; i < cITERATIONS_PER_RUN; i++)
			{
				// Something expensive in .NET 3.5. Fast in 4.0?
				total += test[5];
			}

			// Stop profiling, print results.
			stopwatch.Stop();
			PrintResults(stopwatch, "list[i]", cITERATIONS_PER_RUN);
		}
	}

	/// <summary>
	/// Each outer iteration walks 13 elements, so the logged time is per full pass, not per
	/// element.
	/// </summary>
	private void RunEnumerableTest()
	{
		{
			// We store ourselves a stopwatch to profile.
			Stopwatch stopwatch = new Stopwatch();

			// Start profiling.
			List<int> list = Enumerable.ToList(Enumerable.Range(0, 13));
			// The list is built before the stopwatch starts, so only the indexed walk is timed.
			stopwatch.Start();
			int total = 0;

			for (int i = 0; i < cITERATIONS_PER_RUN; i++)
			{
				// Something expensive in .NET 3.5. Fast in 4.0?
				for (int j = 0; j < list.Count; j++)
				{
					total = list[j];
				}
			}

			// To avoid the optimizer optimizing this out!
			total += 1;

			// Stop profiling, print results.
			stopwatch.Stop();
			PrintResults(stopwatch, "for-loop", cITERATIONS_PER_RUN);
		}

		{
			// We store ourselves a stopwatch to profile.
			Stopwatch stopwatch = new Stopwatch();

			// Start profiling.
			stopwatch.Start();
			int total = 0;

			// A new Range enumerator is created on every outer pass, so its allocation is part of
			// the timing.
			for (int i = 0; i < cITERATIONS_PER_RUN; i++)
			{
				// Something expensive in .NET 3.5. Fast in 4.0?
				foreach (int j in Enumerable.Range(0, 13))
				{
					total = j;
				}
			}

			// To avoid the optimizer optimizing this out!
			total += 1;

			// Stop profiling, print results.
			stopwatch.Stop();
			PrintResults(stopwatch, "foreach-loop", cITERATIONS_PER_RUN);
		}

		{
			// We store ourselves a stopwatch to profile.
			Stopwatch stopwatch = new Stopwatch();

			// Start profiling.
			IEnumerator<int> enumerator = Enumerable.ToList(Enumerable.Range(0, 13)).GetEnumerator();
			stopwatch.Start();
			int total = 0;

			for (int i = 0; i < cITERATIONS_PER_RUN; i++)
			{
				// Reset must come before each pass; without it MoveNext returns false after the
				// first pass and every later pass does nothing.
				enumerator.Reset();
				// Something expensive in .NET 3.5. Fast in 4.0?
				while (enumerator.MoveNext())
				{
					total = enumerator.Current;
				}
			}

			// To avoid the optimizer optimizing this out!
			total += 1;

			// Stop profiling, print results.
			stopwatch.Stop();
			PrintResults(stopwatch, "foreach-list-enumerator", cITERATIONS_PER_RUN);
		}

		{
			// We store ourselves a stopwatch to profile.
			Stopwatch stopwatch = new Stopwatch();

			// Start profiling.
			stopwatch.Start();
			// Cast<ResourceType> unboxes each boxed int into the enum, so this block also times
			// the boxing and cast work.
			ResourceType total = default(ResourceType);

			for (int i = 0; i < cITERATIONS_PER_RUN; i++)
			{
				// Something expensive in .NET 3.5. Fast in 4.0?
				foreach (ResourceType j in Enumerable.Range(0, 13).Cast<ResourceType>())
				{
					total = j;
				}
			}

			// To avoid the optimizer optimizing this out!
			total += 1;

			// Stop profiling, print results.
			stopwatch.Stop();
			PrintResults(stopwatch, "foreach-cast-loop", cITERATIONS_PER_RUN);
		}
	}

	private void RunTextTest()
	{
		// Text parsing test.
		{
			// We store ourselves a stopwatch to profile.
			Stopwatch stopwatch = new Stopwatch();

			// Start profiling.
			stopwatch.Start();

			// Runs 10000 times rather than the usual iteration count, and passes the same count to
			// PrintResults so the per-iteration figure stays correct.
			for (int i = 0; i < 10000; i++)
			{
				string text = "{0_player_name} has bought {1_num} <singular_1>share<plural>shares<end> of {2_player_name}!";

				// Something expensive in .NET 3.5. Fast in 4.0?
				TextEntry parsed = new TextEntry(text);
			}

			// Stop profiling, print results.
			stopwatch.Stop();
			PrintResults(stopwatch, "text-parse", 10000);
		}

		// Text evaluate test.
		{
			// We store ourselves a stopwatch to profile.
			Stopwatch stopwatch = new Stopwatch();

			// Setup a fixed expression.
			string sourceL1 = "{0_player_name} has bought {1_num} <singular_1>share<plural>shares<end> of {2_player_name}!";
			TextEntry textEntry = new TextEntry(sourceL1);
			// A single builder is cleared and reused in the loop, so each pass times evaluation
			// without allocating a new builder.
			StringBuilder builder = new StringBuilder();

			// Start profiling.
			stopwatch.Start();

			for (int i = 0; i < cITERATIONS_PER_RUN; i++)
			{
				// Something expensive in .NET 3.5. Fast in 4.0?
				builder.Clear();
				// The ToText conversions run on every iteration, so their cost is counted in this
				// timing too.
				textEntry.Evaluate(builder, LanguageType.ENGLISH, 0, "PlayerOne".ToText(), 1000.ToText(), "PlayerTwo".ToText());
			}

			// Stop profiling, print results.
			stopwatch.Stop();
			PrintResults(stopwatch, "text-evaluate", cITERATIONS_PER_RUN);
		}

		// Text e-notation test.
		{
			// We store ourselves a stopwatch to profile.
			Stopwatch stopwatch = new Stopwatch();

			// Start profiling.
			stopwatch.Start();

			for (int i = 0; i < cITERATIONS_PER_RUN; i++)
			{
				// Something expensive in .NET 3.5. Fast in 4.0?
				TextManager.CurrentLanguageInfo.FormatNumber(i, 2, 2, NumberFormatOptions.SHOW_SIGN_AND_CURRENCY);
			}

			// Stop profiling, print results.
			stopwatch.Stop();
			PrintResults(stopwatch, "text-number", cITERATIONS_PER_RUN);
		}
	}

	private void RunRefTest()
	{
		// The profile scope labels this section in the Unity profiler as well as the stopwatch
		// log.
		using (new UnityProfileScope("RegularFuncTest"))
		{
			// We store ourselves a stopwatch to profile.
			Stopwatch stopwatch = new Stopwatch();

			// Start profiling.
			stopwatch.Start();
			int total = 0;

			for (int i = 0; i < cITERATIONS_PER_RUN; i++)
			{
				// Something expensive in .NET 3.5. Fast in 4.0?
				total += RegularFunc(i);
			}

			// Stop profiling, print results.
			stopwatch.Stop();
			PrintResults(stopwatch, "regular-func", cITERATIONS_PER_RUN);
		}

		using (new UnityProfileScope("RefFuncTest"))
		{
			// We store ourselves a stopwatch to profile.
			Stopwatch stopwatch = new Stopwatch();

			// Start profiling.
			stopwatch.Start();
			int total = 0;

			for (int i = 0; i < cITERATIONS_PER_RUN; i++)
			{
				// Something expensive in .NET 3.5. Fast in 4.0?
				RefFunc(i, ref total);
			}

			// Stop profiling, print results.
			stopwatch.Stop();
			PrintResults(stopwatch, "ref-func", cITERATIONS_PER_RUN);
		}
	}

	private void RunDynamicExpressionTest()
	{
		Predicate<int> p;

		// True for x whose last digit is 2 to 4, excluding 12, 13 and 14; for example 22 gives
		// true and 12 gives false.
		p = x => ((x % 10) >= 2) && ((x % 10) <= 4) && (x != 12) && (x != 13) && (!(x == 14));
		using (new UnityProfileScope("RegularPredicateTest"))
		{
			// We store ourselves a stopwatch to profile.
			Stopwatch stopwatch = new Stopwatch();

			// Start profiling.
			stopwatch.Start();
			int total = 0;

			for (int i = 0; i < cITERATIONS_PER_RUN; i++)
			{
				// Something expensive in .NET 3.5. Fast in 4.0?
				total += p(i) ? 1 : 0;
			}

			// Stop profiling, print results.
			stopwatch.Stop();
			PrintResults(stopwatch, "regular-pred", cITERATIONS_PER_RUN);
		}

		string message;
		// Same condition as the lambda above, written as text, so the two timings compare compiled
		// and parsed forms; the parse message is not checked before p is called.
		p = MDynamicExpression.ParsePredicate<int>("(x%10 >= 2) AND (x%10 <= 4) AND (x != 12) AND (x != 13) AND (x != 14)",
			"x", out message);
		using (new UnityProfileScope("DynamicPredicateTest"))
		{
			// We store ourselves a stopwatch to profile.
			Stopwatch stopwatch = new Stopwatch();

			// Start profiling.
			stopwatch.Start();
			int total = 0;

			for (int i = 0; i < cITERATIONS_PER_RUN; i++)
			{
				// Something expensive in .NET 3.5. Fast in 4.0?
				total += p(i) ? 1 : 0;
			}

			// Stop profiling, print results.
			stopwatch.Stop();
			PrintResults(stopwatch, "dynamic-pred", cITERATIONS_PER_RUN);
		}
	}

	private static int RegularFunc(int i)
	{
		return i;
	}

	private static void RefFunc(int i, ref int total)
	{
		total += i;
	}

	private void PrintResults(Stopwatch stopwatch, string title, int iterations)
	{
		// Per-iteration seconds minus the loop overhead, scaled to ns; for example 0.002 s over
		// 100000 iterations with 5e-9 overhead gives 15 ns.
		double nanoseconds = ((stopwatch.Elapsed.TotalSeconds / iterations) - cOVERHEAD_PER_ITERATION) * 1e9;

		// Results that come out negative after subtracting overhead are also reported as < 1ns.
		if (nanoseconds < 1)
		{
			Debug.Log(title + ": < 1ns");
		}
		else
		{
			Debug.Log(title + ": " + Mathf.RoundToInt((float) nanoseconds).ToString("N0") + "ns");
		}
	}

	#endregion // Internal Methods
}

#region Utility Classes

internal class ResourceTypeComparer : IEqualityComparer<ResourceType>
{
	public bool Equals(ResourceType x, ResourceType y)
	{
		return x == y;
	}

	public int GetHashCode(ResourceType obj)
	{
		return (int) obj;
	}
}

#endregion // Utility Classes
