/*
 * Holds game-wide state that survives scene loads: whether the current game is daily or easy, a
 * start position, a shared four-color palette, and per-track checkpoint progress stored through
 * `SPlayerPrefs`.
 */
using UnityEngine;

public class GameManager : MonoBehaviour {

	public static GameManager instance;

	public float startAtPosition;

	public bool currentGameIsDaily, currentGameIsEasy;

	public static Color[] colors = { 	new Color(201/255f, 55/255f, 37/255f),  // 0
										new Color(92/255f, 59/255f, 218/255f),  // 1
										new Color(243/255f, 212/255f, 71/255f), // 2
										new Color(126/255f, 145/255f, 64/255f), // 3
	};

	void Awake()
	{
		// If another `GameManager` already exists, the new one destroys itself before seeding
		// `PRandom` or replacing `instance`.
		if (GameObject.FindObjectsOfType(typeof(GameManager)).Length > 1) {
				DestroyObject(gameObject);
				return;
		}
		DontDestroyOnLoad (gameObject);
		PRandom.SetRandomSeed ();
		instance = this;
	}

	public void SaveProgress(string trackId, float position) {
		// Rounds down to a multiple of 5, so 23.7 becomes 20, and saves it only if it exceeds the
		// value `GetProgress` returns.
		position = Mathf.Floor(position / 5f) * 5;
		float lastCheckPoint = GetProgress(trackId);
		if (lastCheckPoint < position) {
			SPlayerPrefs.SetFloat("LAST-CHECKPOINT-"+trackId, position);
		}
	}

	public float GetProgress(string trackId) {
		float value = SPlayerPrefs.GetFloat("LAST-CHECKPOINT-"+trackId);
		// Stored values above 2 come back 2 lower, so a saved 20 is returned as 18.
		if (value > 2) value -= 2;
		return value;
	}

	// Use this for initialization
	void Start () {

	}

	// Update is called once per frame
	void Update () {
	
	}
}
