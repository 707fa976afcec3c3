using UnityEngine;

/// <summary>
/// The city backdrop: its buildings and the sky take the time of day's colours every frame.
/// </summary>
public class CityMapManager : MonoBehaviour {

	public Renderer[] buildings;

	// Update is called once per frame
	void Update () {
		ColorData colors = DayTimeColorManager.instance.colorNow;
		foreach (Renderer building in buildings) {
			Material m = building.material;
			m.SetColor("_Dark", colors.buildingsDark);
			m.SetColor("_Light", colors.buildingsLight);
			m.SetColor("_Detail", colors.buildingsDetail);
			m.SetColor("_Fog", colors.buildingsFog);
			m.SetFloat("_Contrast", colors.buildingsContrast);
			m.SetFloat("_Noise", colors.buildingsNoise);
		}
		Camera.main.backgroundColor = colors.sky;
	}

	/// <summary>
	/// The city goes when the ship dies.
	/// </summary>
	public void DestroyOnDie () {
		Destroy(gameObject);
	}
}
