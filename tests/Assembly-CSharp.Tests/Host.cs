// The host's side shared by the tests: a fresh stand-in for each test, and the scenes several tests load.
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Host
{
	/// <summary>A fresh start: no objects, a new save folder, the opening's scenes registered.</summary>
	public static string Start()
	{
		string data = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "appy-student-tests", System.Guid.NewGuid().ToString("N"));
		System.IO.Directory.CreateDirectory(data);
		Player.Reset(data);
		Opening.Register();
		return data;
	}

	/// <summary>The texts of the buttons drawn in the last frame.</summary>
	public static string[] Buttons() { return Player.Buttons.ToArray(); }
}
