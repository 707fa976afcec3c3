using UnityEngine;

/// <summary>
/// PlayerPrefs for values that must survive the app being closed: each write is saved at once.
/// </summary>
public class SPlayerPrefs {

	public static void SetFloat(string key, float value) {
		PlayerPrefs.SetFloat(key, value);
		PlayerPrefs.Save();
	}

	public static float GetFloat(string key) {
		return PlayerPrefs.GetFloat(key);
	}
}
