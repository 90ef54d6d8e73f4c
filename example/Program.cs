// The engine's part for the console: builds each scene's objects as the editor's scene would, loads the
// garage, and turns typed lines into button presses, trigger entries and frames.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program {

	public static void Main() {
		Start();
		string line;
		while( (line = Console.ReadLine()) != null ) {
			Command(line);
		}
	}

	//register the scenes and open the garage
	public static void Start() {
		Host.scenes["Garage"] = Scenes.Garage;
		Host.scenes["Winter"] = Scenes.Winter;
		Host.scenes["Mountain"] = Scenes.Mountain;
		SceneManager.LoadScene("Garage");
	}

	//`<object> <method> [argument]` sends a message to an object of the active scene , `wait <seconds>` runs a frame
	public static void Command(string line) {
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		try {
			if( words.Length == 2 && words[0] == "wait" ) {
				Host.Frame(float.Parse(words[1], CultureInfo.InvariantCulture));
				return;
			}
			if( words.Length < 2 || words.Length > 3 ) throw new FormatException("type <object> <method> [argument] or wait <seconds>");

			GameObject target = GameObject.Find(words[0]) ?? throw new ArgumentException("no object " + words[0] + " in " + SceneManager.GetActiveScene().name);
			MethodInfo method = target.GetComponents<MonoBehaviour>().Select(s => s.Method(words[1])).FirstOrDefault(m => m != null)
				?? throw new ArgumentException(words[0] + " has no method " + words[1]);
			ParameterInfo[] parameters = method.GetParameters();
			if( parameters.Length != words.Length - 2 ) throw new ArgumentException(words[1] + " takes " + parameters.Length + " argument(s)");

			object result = target.SendMessage(words[1], parameters.Length == 0 ? null : Argument(words[2], parameters[0].ParameterType));
			if( method.ReturnType != typeof(void) ) Console.WriteLine(words[1] + ": " + result);
		}
		catch( Exception e ) {
			Console.WriteLine("can't do that: " + (e.InnerException ?? e).Message);
		}
	}

	//an argument that names an object passes its component of the parameter's type
	static object Argument(string word, Type type) {
		if( !typeof(Component).IsAssignableFrom(type) ) return Convert.ChangeType(word, type, CultureInfo.InvariantCulture);
		GameObject obj = GameObject.Find(word) ?? throw new ArgumentException("no object " + word);
		return obj.GetComponent(type) ?? throw new ArgumentException(word + " has no " + type.Name);
	}
}

//the scenes , built in code as the editor would
public static class Scenes {

	public static void Garage() {
		GameObject garage = new GameObject("Garage");
		UIController ui = garage.AddComponent<UIController>();
		Fill(ui, "tos_panel");
		GarageController controller = garage.AddComponent<GarageController>();
		controller.moneySystem = garage.AddComponent<MoneySystemGarage>();
		controller.ui = ui;
		Fill(controller, "buy_panel", "dailyBonus");
	}

	public static void Winter() {
		RaceManager rm = new GameObject("RaceManager").AddComponent<RaceManager>();
		rm.maxLaps = 3;
		rm.checkPoints = new CheckPointScript[6];
		for( int i = 0; i < 6; i++ ) {															//six checkpoints around a round track
			rm.checkPoints[i] = new GameObject("CheckPoint" + i).AddComponent<CheckPointScript>();
			rm.checkPoints[i].id = i;
			rm.checkPoints[i].transform.position = new Vector3(100 * (float)Math.Cos(i * Math.PI / 3), 0, 100 * (float)Math.Sin(i * Math.PI / 3));
		}
		Cars();
		rm.AICar = GameObject.Find("ColliderAI");
		rm.lb = new GameObject("Leaderboard").AddComponent<Leaderboard>();
		Fill(rm, "endRacePanel", "best_lap_record_icon", "best_time_record_icon", "endRaceCamera", "doubleRewards");
	}

	public static void Mountain() {
		TimeAtackRacemanager rm = new GameObject("RaceManager").AddComponent<TimeAtackRacemanager>();
		rm.checkPoints = new GameObject[5];
		for( int i = 0; i < 5; i++ ) {
			rm.checkPoints[i] = new GameObject("CheckPoint" + i);
			rm.checkPoints[i].AddComponent<TimeAtackCheckPoint>().id = i;
		}
		Cars();
		rm.lb = new GameObject("Leaderboard").AddComponent<Leaderboard>();
		Fill(rm, "raceEndPanel", "doubleRewards");
	}

	//the player's and the AI car's colliders , and the graphics toggle
	static void Cars() {
		new GameObject("Player").AddComponent<Collider>();
		new GameObject("ColliderAI").AddComponent<Collider>();
		new GameObject("graphics").AddComponent<Toggle>();
	}

	//fill the empty public Text , Image and GameObject fields with new objects named after the field , and hide the panels
	static void Fill(MonoBehaviour script, params string[] hidden) {
		foreach( FieldInfo field in script.GetType().GetFields().Where(f => f.GetValue(script) == null) ) {
			if( field.FieldType == typeof(GameObject) ) {
				GameObject obj = new GameObject(field.Name);
				obj.SetActive(!hidden.Contains(field.Name));
				field.SetValue(script, obj);
			}
			else if( field.FieldType == typeof(Text) || field.FieldType == typeof(Image) ) {
				field.SetValue(script, new GameObject(field.Name).AddComponent(field.FieldType));
			}
		}
	}
}
