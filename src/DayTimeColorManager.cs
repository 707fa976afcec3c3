/*
 * Computes the current sky and building palette from the real sun position at the device's
 * location. On start, a coroutine first uses a fixed default location. It then tries the device
 * location service and falls back to a web lookup; each success calls `Calculate`, which stores
 * the coordinates and recomputes. `CalculateColors` also runs every frame. It picks the day or
 * night palette, blends it toward the sunrise or sunset palette near those events, and writes the
 * result into `colorNow`. A single instance survives scene loads.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using Astronomy;

[System.Serializable]
public class ColorData {
    public Color sky;
    public Color buildingsDark;
    public Color buildingsLight;
    public Color buildingsDetail;
    public Color buildingsFog;
    public float buildingsContrast;
    public float buildingsNoise;
}

public class DayTimeColorManager : MonoBehaviour
{
    public ColorData colorDay;
    public ColorData colorSunset;
    public ColorData colorNight;
    public ColorData colorSunsrise;

    public ColorData colorNow;

    public bool isNight;

    Astronomy.SunCalculator sunCalculator;

    bool locationRetrieved;
    float latitude;
    float longitude;

    public bool forceNight;

    public static DayTimeColorManager instance = null;

    /// <summary>
    /// A second instance destroys its own GameObject, so the first one stays as `instance`.
    /// </summary>
    void Awake() {
        if (instance != null && instance != this) {
            DestroyImmediate(gameObject);
            return;
        }
        DontDestroyOnLoad(gameObject);
        instance = this;
    }

    void Start () {
        StartCoroutine(Refresh());
    }

    void Update() {
        CalculateColors();
    }

    IEnumerator Refresh()
	{
		//Si no tenemos la ubicación, la buscamos.
		if (locationRetrieved) {
			CalculateColors();
			yield break;
		}

        // Gives usable colors straight away, before any location lookup finishes.
        Calculate(-34.59645f, -58.428127f);

		bool gpsSucceeded = false;

		if (Input.location.isEnabledByUser)
		{
				// `Input.location.Start(5000)` asks for 5000 m accuracy. The loop polls every 0.1
				// s for up to 20 s while the service is initializing.
				Input.location.Start(5000);
				float maxWait = 20;
				while(Input.location.status == LocationServiceStatus.Initializing && maxWait > 0)
				{
						yield return new WaitForSeconds(0.1f);
						maxWait-=0.1f;
				}
				// Reads coordinates only if initialization ended before the timeout and did not
				// fail. Otherwise the web lookup below runs.
				if (maxWait > 0 && Input.location.status != LocationServiceStatus.Failed)
				{
						gpsSucceeded = true;
						float latitude = Input.location.lastData.latitude;
						float longitude = Input.location.lastData.longitude;
                        Calculate(latitude, longitude);
				}
				Input.location.Stop();
		}


		if (!gpsSucceeded)
		{
				// start a download of a given URL
				WWW www = new WWW ("http://www.game-studio.example/services/location.php");

				// Wait for download to complete
				yield return www;

				// Get the result
				if (string.IsNullOrEmpty (www.error)) {
						// The response is treated as comma-separated fields, and at least 9 are
						// needed. Fields 7 and 8 are latitude and longitude, with quotes removed
						// and parsed with the invariant culture so the decimal point does not
						// depend on the device's locale.
						string[] prts = www.text.Split (',');
						if (prts.Length >= 9) {
								string latstr = prts [7].Trim ('"');
								string lonstr = prts [8].Trim ('"');
								if(!string.IsNullOrEmpty(latstr) && !string.IsNullOrEmpty(lonstr))
								{
                                    float latitude = float.Parse(latstr, CultureInfo.InvariantCulture);
                                    float longitude = float.Parse(lonstr, CultureInfo.InvariantCulture);
                                    Calculate(latitude, longitude);
								}

						}
				}
		}
	}

	void Calculate(float alatitude, float alongitude) {
		this.latitude = alatitude;
		this.longitude = alongitude;
		locationRetrieved = true;
		
        CalculateColors();
	}

    public void CalculateColors() {

        DateTime now = DateTime.Now;
        // Local offset from UTC in hours, for example -3 for UTC-3. It is added to the
        // calculator's sunrise and sunset times.
        float utcOffset = (float)TimeZone.CurrentTimeZone.GetUtcOffset(now).TotalMinutes / 60f;

		//Lanzamos el cálculo de la posición del sol
		sunCalculator = new Astronomy.SunCalculator (longitude, latitude, 0, false);

		//Los cálculos darán valores de horarios dependiendo del huso
		//horario regional, por lo que corregimos restando ese horario.
		DateTime sunrise = sunCalculator.CalculateSunRise( DateTime.Now ).AddHours(utcOffset);
		DateTime sunset = sunCalculator.CalculateSunSet ( DateTime.Now ).AddHours(utcOffset);

		//Calculamos la duración aproximada del día
		// Hours until sunrise and until sunset, both negative once passed.
		float dayDuration = (float)(sunset -  sunrise).TotalHours;
		float hoursToSunrise = (float)(sunrise - now).TotalHours;
		float hoursToSunset = (float)(sunset - now).TotalHours + 0.1f; // Add 0.1 to make theme smoothly switch to night when sun set
		
		// Night means sunset, plus its 0.1 h margin, has passed, or sunrise is still ahead.
		isNight = hoursToSunset < 0 || hoursToSunrise > 0;
		
		float fromSunrise = Mathf.Abs(hoursToSunrise);
		float fromSunset = Mathf.Abs(hoursToSunset);
		
        ColorData colorStart;

        if (isNight) {
            colorStart = colorNight;
        } else {
            colorStart = colorDay;
        }

        ColorData colorTarget;

        float transition = 0f;

		// Blends toward whichever event is nearer in absolute hours, so the morning approaches the
		// sunrise palette and the evening approaches the sunset palette.
		if (fromSunrise < fromSunset) {
			transition = fromSunrise;
            colorTarget = colorSunsrise;
		} else {
			transition = fromSunset;
            colorTarget = colorSunset;
		}

        // Blend weight rises linearly over the 0.75 h around the event. For example, 0.3 h from
        // sunset gives (0.75 - 0.3) / 0.75 = 0.6. It is clamped to 0 beyond 0.75 h, which gives
        // the pure day or night palette.
        float anim = (0.75f - transition) * (1f / 0.75f);

        if (anim < 0f) anim = 0f;
        if (anim > 1f) anim = 1f;

        // Forcing night ignores the sun entirely: weight 0 returns the night palette unblended.
        if (forceNight) {
            colorStart = colorNight;
            anim = 0;
        }
        
        colorNow.sky = NiceColorLerp(colorStart.sky, colorTarget.sky, anim);
        colorNow.buildingsDark = NiceColorLerp(colorStart.buildingsDark, colorTarget.buildingsDark, anim);
        colorNow.buildingsLight = NiceColorLerp(colorStart.buildingsLight, colorTarget.buildingsLight, anim);
        colorNow.buildingsDetail = NiceColorLerp(colorStart.buildingsDetail, colorTarget.buildingsDetail, anim);
        colorNow.buildingsFog = NiceColorLerp(colorStart.buildingsFog, colorTarget.buildingsFog, anim);

        colorNow.buildingsContrast = Mathf.Lerp(colorStart.buildingsContrast, colorTarget.buildingsContrast, anim);
        colorNow.buildingsNoise = Mathf.Lerp(colorStart.buildingsNoise, colorTarget.buildingsNoise, anim);
    }

    /// <summary>
    /// Interpolates through `HSBColor` rather than RGB, converting both colors and converting the
    /// result back.
    /// </summary>
    Color NiceColorLerp(Color color1, Color color2, float time) {
        HSBColor c1 = new HSBColor(color1);
        HSBColor c2 = new HSBColor(color2);
        return HSBColor.Lerp(c1, c2, time).ToColor();
    }
}
