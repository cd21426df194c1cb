// Test helpers: a fresh launch of the game through the host, and the lines it shows.
using System.Linq;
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
}
