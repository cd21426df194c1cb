// Test helpers: a fresh launch of the game through the host, the lines it shows, and taps on them.
using System;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Play
{
	/// <summary>A first launch: empty PlayerPrefs, the host's scenes booted to the main menu.</summary>
	public static void FreshBoot()
	{
		PlayerPrefs.DeleteAll();
		Boot();
	}

	/// <summary>A launch that keeps the PlayerPrefs of the last one.</summary>
	public static void Boot()
	{
		GameHost.Boot();
		GameHost.Execute("run 10");
	}

	public static string Do(params string[] commands)
	{
		return string.Join("\n", commands.Select(GameHost.Execute));
	}

	public static string Show()
	{
		return GameHost.Execute("show");
	}

	/// <summary>The first shown line starting with START ("button play @", "label \"Shield\""); asserts one.</summary>
	public static string Line(string start) { return LineIn(Show(), start); }

	/// <summary>The same in a SHOWN text (Host.Show()'s, where no game runs).</summary>
	public static string LineIn(string shown, string start)
	{
		string line = shown.Split('\n').FirstOrDefault(l => l.StartsWith(start));
		Assert.True(line != null, "no line starting with " + start + " in\n" + shown);
		return line;
	}

	/// <summary>The x, y, width and height of a shown line's " @x,y,w,h" (an " a=0.50" may follow it).</summary>
	public static int[] RectOf(string line)
	{
		Match m = Regex.Match(line.Substring(line.LastIndexOf(" @") + 1), @"^@(-?\d+),(-?\d+),(-?\d+),(-?\d+)");
		Assert.True(m.Success, "no rectangle in " + line);
		return Enumerable.Range(1, 4).Select(i => int.Parse(m.Groups[i].Value)).ToArray();
	}

	/// <summary>The point ACROSS of the way along a line's rectangle, half way down (by default its centre).</summary>
	public static Vector2 Centre(string line, float across = 0.5f)
	{
		int[] r = RectOf(line);
		return new Vector2(r[0] + r[2] * across, r[1] + r[3] / 2f);
	}

	/// <summary>Taps the centre of Line(START), then runs SECONDS; returns what the tap printed.</summary>
	public static string TapLine(string start, float seconds = 0f)
	{
		string line = Line(start);
		Vector2 p = Centre(line);
		string printed = GameHost.Execute(FormattableString.Invariant($"tap {p.x} {p.y}"));
		if (seconds > 0f) GameHost.Execute("run " + seconds.ToString(CultureInfo.InvariantCulture));
		return printed;
	}

	/// <summary>Drags 10 px sideways from the centre of Line(START), then runs 0.2 s: a short drag that scrolls no list.</summary>
	public static void ShortDragOn(string start)
	{
		Vector2 p = Centre(Line(start));
		GameHost.Execute(FormattableString.Invariant($"drag {p.x} {p.y} {p.x + 10} {p.y}"));
		GameHost.Execute("run 0.2");
	}

	/// <summary>Runs 0.1 s at a time until DONE holds, for at most SECONDS; fails if it does not.</summary>
	public static void RunUntil(Func<bool> done, float seconds)
	{
		for (float t = 0; t < seconds && !done(); t += 0.1f) Do("run 0.1");
		Assert.True(done());
	}
}
