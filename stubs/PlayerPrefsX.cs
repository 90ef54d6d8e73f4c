// Replacement for the PlayerPrefsX helper: keeps a colour's parts in PlayerPrefs under one key.
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class PlayerPrefsX {
	public static void SetColor(string key, Color color) {
		PlayerPrefs.SetString(key, string.Join(";", new[] { color.r, color.g, color.b, color.a }.Select(c => c.ToString(CultureInfo.InvariantCulture))));
	}
}
