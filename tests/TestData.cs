using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class TestData
{
	public static string NewDir()
	{
		string dir = Path.Combine(Path.GetTempPath(), "zh-tests", Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dir);
		return dir;
	}

	// A fresh start on an empty data folder, scripts' errors failing the test.
	public static string Fresh()
	{
		string dir = NewDir();
		Engine.Reset(dir);
		Engine.ThrowErrors = true;
		Engine.FillCount = 10;
		Engine.ServerRedirect = null;
		return dir;
	}
}
