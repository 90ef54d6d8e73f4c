using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

//each test starts as a first launch of the example , in the garage , with ads ready
public abstract class GameTest {

	protected GameTest() {
		PlayerPrefs.DeleteAll();
		Advertisements.adsOff = false;
		Program.Start();
	}

	//types the lines into the example and gives back what it printed
	protected static string Type(params string[] lines) {
		TextWriter screen = Console.Out;
		StringWriter output = new StringWriter();
		Console.SetOut(output);
		try {
			foreach( string line in lines ) Program.Command(line);
		}
		finally {
			Console.SetOut(screen);
		}
		return output.ToString();
	}

	protected static T Find<T>(string name) {
		return GameObject.Find(name).GetComponent<T>();
	}

	protected static string Text(string name) {
		return Find<Text>(name).text;
	}
}
