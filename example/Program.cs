using System;
using UnityEngine;

/// <summary>
/// Plays the host's part: loads "Main", runs about a second, prints the screen, then reads commands, one a line,
/// printing the screen and the new log lines after each. Options: --platform Android|IPhonePlayer, --data DIR.
/// </summary>
public static class Program
{
	static int printed;

	public static void Main(string[] args)
	{
		string platform = "Android", data = "data";
		for(int i = 0; i + 1 < args.Length; i += 2)
		{
			if(args[i] == "--platform") platform = args[i + 1];
			if(args[i] == "--data") data = args[i + 1];
		}
		EngineHost.SetPlatform(Enum.Parse<RuntimePlatform>(platform));
		EngineHost.SetDataFolder(data);
		EngineHost.RegisterScene("Main", MainScene.Build);
		EngineHost.LoadFirstScene("Main");
		EngineHost.Run(1);
		Print();
		string line;
		while(!EngineHost.quitted && (line = Console.ReadLine()) != null)
		{
			Console.WriteLine("> " + line);
			if(!Command(line.Trim())) break;
			Print();
		}
		if(EngineHost.quitted) return;
		EngineHost.Quit();
		Print();
	}

	static bool Command(string line)
	{
		string word = line.Split(' ')[0], rest = line.Substring(word.Length).Trim();
		switch(word)
		{
			case "left": Tap(KeyCode.LeftArrow); break;
			case "right": Tap(KeyCode.RightArrow); break;
			case "key": Tap(Enum.Parse<KeyCode>(rest)); break;
			case "wait": EngineHost.Run(float.Parse(rest, System.Globalization.CultureInfo.InvariantCulture)); break;
			case "answer": EtceteraAndroid.answer(rest); EngineHost.Step(); break;
			case "pause": EngineHost.Pause(); EngineHost.Step(); break;
			case "resume": EngineHost.Resume(); EngineHost.Step(); break;
			case "quit": return false;
			case "click":
				GameObject go = GameObject.Find(rest);
				if(!go) Console.WriteLine("nothing named " + rest + " is showing");
				else { EngineHost.Click(EngineHost.ScreenPointOf(go)); EngineHost.Run(0.2f); }
				break;
			default: Console.WriteLine("commands: left, right, key NAME, click NAME, wait SECONDS, answer BUTTON, pause, resume, quit"); break;
		}
		return true;
	}

	/// <summary>A key pressed and let go, then the fifth of a second a person takes before the next.</summary>
	static void Tap(KeyCode key)
	{
		EngineHost.Tap(key);
		EngineHost.Run(0.2f);
	}

	static void Print()
	{
		Console.WriteLine("--- screen ---");
		foreach(string s in EngineHost.Drawn()) Console.WriteLine(s);
		for(; printed < Debug.lines.Count; printed++) Console.WriteLine("log: " + Debug.lines[printed]);
	}
}
