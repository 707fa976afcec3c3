/*
 * Controls the player's ship along a spline. Each frame it advances a position value, tposition,
 * and moves the ship between lanes on left or right screen taps. Cubes that come alongside are
 * queued by trigger hits and then stuck into a 20-slot array that is indexed by lane offset plus
 * 10. Stuck cubes ride with the ship, widen its box collider and can collect gems. Cube colors,
 * hits and side walls decide whether stuck cubes break off, which raises the multiplier, or
 * whether the ship dies. On death, Kill runs, or UseShield when a shield is held, and these handle
 * scoring and slow motion.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MainCubeController : MonoBehaviour {

	/// <summary>
	/// Holds side-touching cubes that may stick once the ship catches up with them.
	/// CheckPosibleSticks handles at most one of them per frame.
	/// </summary>
	List<CubeController> checkSticks;

	/// <summary>
	/// Position along the spline. Update advances it, and MoveToPosition samples the spline at it.
	/// </summary>
	public float tposition = 2.0f;
	public TrackManager trackManager;
	/// <summary>
	/// The ship's lane, kept between -3 and 3 by CanMoveLeft and CanMoveRight. The ship's local x
	/// eases toward it.
	/// </summary>
	public int lane = 0;
	public SplineManager spline;
	public Transform ship;
	public float speed = 0.35f;
	public float speedEasy = 0.25f;
	public float acceleration = 0.1f;
	public float accelerationEasy = 0.1f;

	/// <summary>
	/// Stuck cubes by lane offset from the ship. Slot i holds offset i - 10, so offsets run from
	/// -10 to 9. Access goes through GetStick and SetStick.
	/// </summary>
	private CubeController[] stickeds = new CubeController[20];

	// How many points are you getting for the next gem
	public int multiplier = 1;

	public bool neverDie = false;
	public bool dontMove = false;

	public int gemsTaken = 0;

	public ShipLightFXController lightfx;

	private bool exploded = false;
	private bool died = false;
	public Transform[] fireFx;

	public bool upgradeHasShield = false;
	public float upgradeShieldSpeedIncr = 1f;
	public float upgradeGemsQ = 1f;

	/// <summary>
	/// Seconds of invulnerability left after a shield is used. While this is not negative, Update
	/// blinks the ship.
	/// </summary>
	public float temporaryUnvencible = 0f;

	public Transform mainShipRender;
	public Transform shieldShipRender;

	/// <summary>
	/// Seconds until the next automatic hi-res screenshot. At most two are taken per run.
	/// </summary>
	private float timeToScreenshot = 10f;

	public GameObject gemFxGO;
	/// <summary>
	/// Strength of the gem flash. A pickup sets it to 1 and it fades by 5 per second, so a flash
	/// lasts 0.2 seconds.
	/// </summary>
	private float gemFx;
	private Color gemFxColor;

	public AudioClip[] gemSound;
	public AudioClip loseFx;
	public AudioClip unstickFx;

	public HudManager hudManager;

	public bool isTutorial = false;

	/// <summary>
	/// The ever flags record actions the player has done at least once. This class only ever sets
	/// them to true.
	/// </summary>
	[HideInInspector]
	public bool everMovedLeft;
	[HideInInspector]
	public bool everMovedRight;
	[HideInInspector]
	public bool everCollectedAGem;
	[HideInInspector]
	public bool everGotAKapsulaStuck;
	[HideInInspector]
	public bool everUnstickWithKapsula;
	[HideInInspector]
	public bool everUnstickWithWall;
	[HideInInspector]
	public bool everCrashedAKapsula;

	private int screenshotsTaken;

	/// <summary>
	/// Base speed after Start's easy-mode swap. Update's speed formula always starts from it.
	/// </summary>
	private float startSpeed;
	
	void Awake() {
		// The hardware score is clamped to 0..10 and scaled by 1000, so a score of 2.5 caps shader
		// LOD at 2500.
		float score = Mathf.Clamp(HWInfo.score,0,10f);
		int q = (int)(score * 1000);
		Shader.globalMaximumLOD = q;

		// A saved start position above 2 replaces the default tposition of 2. Lower values are
		// ignored.
		if (GameManager.instance.startAtPosition > 2f) {
			tposition = GameManager.instance.startAtPosition;
		}
	}

	void Start() {
		if (GameManager.instance.currentGameIsEasy) {
			speed = speedEasy;
			acceleration = accelerationEasy;
		}

		// Captured after the easy swap, so easy runs scale from speedEasy.
		startSpeed = speed;

		upgradeHasShield = UpgradesManager.instance.shieldLevel > 0;

		// Gem upgrades are indexed from level 1, so level 2 reads element 1.
		if (UpgradesManager.instance.gemLevel > 0) {
			upgradeGemsQ = UpgradesManager.instance.gemUpgrades[UpgradesManager.instance.gemLevel-1].value;
		}

		// The tutorial always has a shield, and UseShield never spends it there.
		if (isTutorial) {
			upgradeHasShield = true;

			if (MusicManager.sfxEnabled)
				audio.Play();
		} 

		shieldShipRender.renderer.enabled = upgradeHasShield;

		gemFxColor = gemFxGO.renderer.material.color;

		// Multiplier level 0 gives 1 point per gem.
		multiplier = UpgradesManager.instance.multiplierLevel + 1;

		// The first screenshot comes 1 to 3 seconds into the run.
		timeToScreenshot = Random.Range(1f, 3f);

		checkSticks = new List<CubeController>();
	}


	// Update is called once per frame
	void Update () {

		if (!dontMove) {
			// Speed grows linearly with distance. With startSpeed 0.35, acceleration 0.1 and
			// tposition 10, speed is (0.35 + 0.35 × 10 × 0.1 × 0.1) = 0.385 per second. That
			// result is then multiplied by the shield upgrade factor.
			speed = (startSpeed + startSpeed * tposition * 0.1f * acceleration) * upgradeShieldSpeedIncr;
			tposition += Time.deltaTime * speed;
		} else {
			// dontMove pins the ship at a fixed position of 5.05 instead of advancing it.
			tposition = 5.05f;
		}

		MoveToPosition(tposition);

		// Toggles the ship's renderer every frame while invulnerable, which makes it blink. Once
		// the timer goes negative, it clears the light target and leaves the ship visible. The
		// timer counts scaled time, so slow motion stretches it in real time.
		if (temporaryUnvencible >= 0f) {
			temporaryUnvencible -= Time.deltaTime;
			mainShipRender.gameObject.renderer.enabled = !mainShipRender.gameObject.renderer.enabled;
			if (temporaryUnvencible < 0f) {
				lightfx.collidingWith = null;
				mainShipRender.gameObject.renderer.enabled = true;
			}
		}

		if (gemFx > 0f) {
			gemFx -= Time.deltaTime * 5f;
			if (!gemFxGO.activeSelf) {
				gemFxGO.SetActive(true);
			}

			// Scaling the whole color by gemFx, alpha included, fades the flash out.
			Color c = gemFxColor * gemFx;
			gemFxGO.renderer.material.color = c;
		}

		if (gemFx < 0f) {
			gemFx = 0f;
			gemFxGO.SetActive(false);
		}

		// After Explode, the ship still moves and its effects still fade, but nothing more sticks,
		// no input is read and no screenshots are taken.
		if (exploded)
			return;

		CheckPosibleSticks();
		CheckInput();

		// Screenshots are only taken outside the tutorial, while the ship is alive and not
		// invulnerable. The next one comes 3 to 30 seconds later.
		if (screenshotsTaken < 2 && !isTutorial) {
			timeToScreenshot -= Time.deltaTime;
			if (timeToScreenshot <= 0f && temporaryUnvencible <= 0f && !died) {
				screenshotsTaken++;
				ScreenshotCamera.instance.TakeHiResShot();
				timeToScreenshot = Random.Range(3f, 30f);
			}
		}
	}

	void FixedUpdate() {
		
	}

	void MoveToPosition(float position) {
		Vector3 p = spline.GetPositionAtTime(position);
		Quaternion r = spline.GetRotationAtTime(position);

		// Meters run are the sum of straight-line steps between frames, measured in world space
		// rather than in tposition.
		metersRan += Vector3.Distance(p, transform.position);

		transform.position = p;
		transform.rotation = r;

		Vector3 locpos = ship.localPosition;
		// The ship eases toward its lane instead of jumping. Each frame it closes a share of the
		// gap equal to 20 times the frame time.
		locpos.x = Mathf.Lerp(locpos.x, lane, Time.deltaTime * 20f);
		ship.localPosition = locpos;

		// Each stuck cube takes the ship's spline point and rotation. Its mesh sits at its offset
		// plus the lane, so slot 12 with lane -1 gets local x 1.
		for (int i = 0; i < stickeds.Length; i++) {
			CubeController st = stickeds[i];
			if (st != null) {
				st.transform.position = p;
				st.transform.rotation = r;
				Vector3 stl = new Vector3(0f, 0f, 0f);
				stl.x = (i-10) + lane;
				st.cubeMesh.localPosition = stl;
				
			}
		}
	}

	private float metersRan = 0f;
	public float GetMetersRan() {
		return metersRan;
	}

	private float prevdpad = 0f;
	private float prevdpad2 = 0f;

	/// <summary>
	/// Maps an offset from -10 to 9 onto the array. Offsets outside that range throw an index
	/// exception.
	/// </summary>
	private CubeController GetStick(int i) {
		return stickeds[i+10];
	}

	private void SetStick(int i, CubeController st) {
		stickeds[i+10] = st;
		everGotAKapsulaStuck = true;
	}

	void CheckInput() {
		if (exploded)
			return;

		bool s1 = false;
		bool s2 = false;
		// Only the first touch, and only in the frame it begins, is read. The left half of the
		// screen moves left and the right half moves right. A tap exactly on the center line does
		// nothing.
		if (Input.touchCount>0 && Input.GetTouch(0).phase == TouchPhase.Began) {
			Touch t = Input.touches[0];
			if (t.position.x < (Screen.width/2)) {
				s1 = true;
			} else if (t.position.x > (Screen.width/2)) {
				s2 = true;
			}
		}

		// When a move is refused, the ship bumps the wall instead, which may shed a stuck cube of
		// matching color.
		if (s1) {
			if (CanMoveLeft()) {
				lane--;
				everMovedLeft = true;
			} else {
				HitLeftWall();
			}
		}

		if (s2) {
			if (CanMoveRight()) {
				lane++;
				everMovedRight = true;
			} else {
				HitRightWall();
			}
		}
	}

	/// <summary>
	/// Lane -3 is the left edge. The move is also refused when a stuck cube sits at offset -3 -
	/// lane, the slot now on lane -3, since moving would push it past the wall. With lane 1 that is
	/// offset -4.
	/// </summary>
	bool CanMoveLeft() {
		if (lane == -3)
			return false;
		if (GetStick(-3 - lane)==null) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// Mirrors CanMoveLeft. The move is blocked at lane 3, or by a stuck cube at offset 3 - lane.
	/// </summary>
	bool CanMoveRight() {
		if (lane == 3)
			return false;
		if (GetStick(3 - lane)==null) {
			return true;
		}
		return false;
	}

	public void OnTriggerEnter(Collider other) {

		if (other==null)
			return;

		if (other.transform.parent==null)
			return;

		// Cube and gem components live on the parent of the touched collider, so colliders without
		// a parent are ignored.
		GameObject oGO = other.transform.parent.gameObject;

		CubeController otherCube = oGO.GetComponent<CubeController>();
		if (otherCube != null) {
			HandleCollission(otherCube);
		}

		GemController gem = oGO.GetComponent<GemController>();
		if (gem != null) {
			// The ship collects a gem in its own lane. A gem in another lane is only collected
			// when a stuck cube holds that offset. Each pickup adds the current multiplier, so
			// with multiplier 3, two gems add 6.
			int laneDif = gem.lane - lane;
			if (laneDif == 0) {
				gem.Taken();
				gemFx = 1f;
				gemsTaken += 1 * multiplier;

				if (MusicManager.sfxEnabled)
					audio.PlayOneShot(gemSound[Random.Range(0, gemSound.Length)]);

				everCollectedAGem = true;
			} else {
				CubeController st = GetStick(laneDif);
				if (st!=null) {
					gem.Taken();
					st.GemTaken();
					gemsTaken += 1 * multiplier;

					if (MusicManager.sfxEnabled)
						audio.PlayOneShot(gemSound[Random.Range(0, gemSound.Length)]);

					everCollectedAGem = true;
				}
			}
		}
	}

	void HandleCollission(CubeController withCube) {
		if (neverDie)
			return;

		int laneDif = withCube.lane - lane;

		// A cube in the same lane is a head-on hit with the ship, and it is ignored while the ship
		// is invulnerable.
		if (laneDif == 0) {
			if (temporaryUnvencible > 0f)
				return;

			HandleFrontCollissionWithMainCube(withCube);
		} else {
			// A cube meeting a stuck cube at its offset is a front collision. Otherwise, a cube
			// next to the ship, or next to the stuck cube on the ship's side, is queued if it is
			// not behind the ship. CheckPosibleSticks sticks it later.
			CubeController st = GetStick(laneDif);
			if (st != null) {
				HandleFrontCollission(withCube);
			} else {
				if (laneDif == 1 || (laneDif > 0 && GetStick(laneDif - 1) != null)) {
					if (withCube.tposition >= tposition) {
						checkSticks.Add(withCube);
					}
				} else if (laneDif == -1 || (laneDif < 0 && GetStick(laneDif + 1) != null)) {
					if (withCube.tposition >= tposition) {
						checkSticks.Add(withCube);
					}
				}
			}

		}
	}

	void CheckPosibleSticks() {
		foreach(CubeController cube in checkSticks) {
			// A queued cube is handled once the ship is within 0.014 of its position. Adjacency is
			// checked again because the stuck cubes may have changed since queuing. A filled slot
			// or a cube no longer adjacent is simply dropped.
			if (cube.tposition - 0.014f <= tposition) {
				int laneDif = cube.lane - lane;
				if (GetStick(laneDif) != null) {
				}
				else if (laneDif==1 || (laneDif>0 && GetStick(laneDif-1)!=null)) {
					if (isTutorial && CountStickedShips() > 0) {
						// reject, because tutorial lvl3 only sticks one.
					} else {
						Stick(cube);
					}
				} else if (laneDif==-1 || (laneDif<0 && GetStick(laneDif+1)!=null)) {
					if (isTutorial && CountStickedShips() > 0) {
						// reject, because tutorial lvl3 only sticks one.

					} else {
						Stick(cube);
					}
				}
				// Removing an item inside the foreach works only because the method returns
				// straight away, so at most one queued cube is handled per frame.
				checkSticks.Remove(cube);
				return;
			}
		}
	}

	int CountStickedShips() {
		int r = 0;

		// Covers all 20 slots, offsets -10 to 9.
		for (int i = -10; i < 10; i++) {
			if (GetStick(i)!=null)
				r++;
		}

		return r;
	}

	public void Stick(CubeController otherCube) {
		// In the tutorial, cubes only stick on levels 1 and 5.
		if (isTutorial) {
			switch(TutorialManager.currentLevel) {
			case 1:
				// ok
				break;
			case 5:
				//ok
				break;
			default:
				return;
			}
		}

		if (otherCube.setToExplode) return;

		int laneDif = otherCube.lane - lane;

		SetStick(laneDif, otherCube);
		// Disabling the cube's collider stops further trigger hits from it. UpdateCollider then
		// widens the ship's box to cover the new slot.
		otherCube.DisableCollider();

		// Just to avoid an invisible shot.
		otherCube.isSticked = true;

		UpdateCollider();
	}

	void HandleFrontCollissionWithMainCube(CubeController otherCube) {
		// Points each light effect at the other cube. Then it kills the ship, which spends the
		// shield instead if one is held, and explodes the other cube.
		lightfx.collidingWith = otherCube.cubeMesh.transform;
		otherCube.lightfx.collidingWith = ship.transform;
		otherCube.lightfx.backCollide = true;

		StartCoroutine(Kill());
		otherCube.Explode();
	}

	void HandleFrontCollission(CubeController otherCube) {
		if (otherCube.isSticked)
			return;

		// ya lo estan petando
		if (otherCube.setToExplode)
			return;

		// This is only reached with a nonzero offset whose slot holds the stuck cube col.
		int laneDif = otherCube.lane - lane;

		CubeController col = GetStick(laneDif);


		// While the ship is invulnerable, a cube of a different color passes through without
		// effect.
		if (temporaryUnvencible > 0f && otherCube.colorIndex != col.colorIndex) {
			return;
		}

		otherCube.lightfx.collidingWith = col.cubeMesh.transform;
		otherCube.lightfx.backCollide = true;

		// Outside the tutorial, the two cubes explode together. In the tutorial, a color mismatch
		// kills the ship instead and leaves col stuck.
		if (!isTutorial || otherCube.colorIndex==col.colorIndex) {
			col.lightfx.collidingWith = otherCube.cubeMesh.transform;
			col.Explode();
			otherCube.Explode();
		} else {
			lightfx.collidingWith = otherCube.cubeMesh.transform;
			StartCoroutine(Kill());
			otherCube.Explode();

			return;
		}
		
		// A color match, or any hit while a shield is held, breaks off col and every cube farther
		// out on that side. If the colors differ, the ship then dies or spends its shield.
		if (otherCube.colorIndex == col.colorIndex || upgradeHasShield) {
			// deberiamos morir
			bool shouldDie = otherCube.colorIndex != col.colorIndex;
			
			// Clears from col's slot outward to the end of the array. ii starts at offset + 10,
			// and step takes the sign of the offset. With offset 2, slots 12 to 19 are cleared,
			// and stuck cubes at offsets 2 and 3 raise the multiplier by 2.
			int ii = laneDif + 10;
			int j = ii + laneDif;
			int step = 1;
			if (j < ii)
				step = -1;

			// col is released at the ship's speed and position.
			col.speed = speed;
			col.isSticked = false;
			col.tposition = tposition;
			
			while(ii >= 0 && ii < stickeds.Length) { 

				// SUMAR ALGO SI HA ROTO ALGO
				if (stickeds[ii] != null) {
					multiplier++;
					hudManager.MultiplierIncreased();
				}

				stickeds[ii] = null;
				ii += step;
				everUnstickWithKapsula = true;
			}
			
			
			UpdateCollider();

			col.PlayUnstickSnd();
			
			if (shouldDie) {
				lightfx.collidingWith = otherCube.cubeMesh.transform;
				StartCoroutine(Kill());
			}
		} else { 
			// Colors differ and no shield is held, so the ship dies.
			lightfx.collidingWith = otherCube.cubeMesh.transform;
			StartCoroutine(Kill());
		}
	}

	IEnumerator Kill() {
		// A held shield absorbs the death. After that, died stops the death steps from running
		// twice.
		if (upgradeHasShield) {
			StartCoroutine(UseShield());
			yield break;
		}

		if (died)
			yield break;

		// Frees every stuck cube, stopped in place at the ship's position.
		for (int i = 0; i < stickeds.Length; i++) {
			CubeController cc = stickeds[i];
			if (cc != null) {
				cc.speed = 0f;
				stickeds[i] = null;
				cc.isSticked = false;
				cc.tposition = tposition;
			}
		}

		everCrashedAKapsula = true;

		died = true;

		// The best score is stored as whole meters run.
		if (PlayerPrefs.GetInt("BEST-SCORE", 0) < (int)GetMetersRan()) {
			PlayerPrefs.SetInt("BEST-SCORE", (int)GetMetersRan());
		}

		CameraFollower cf = Camera.main.GetComponent<CameraFollower>();
		cf.Widen();
		cf.Shake();

		if (!isTutorial) {
			CityMapManager cmm = (CityMapManager)FindObjectOfType(typeof(CityMapManager));
			cmm.DestroyOnDie();
		}

		// Explode stops input and sticking, and removes the ship's collider.
		Explode();

		yield return 0;

		// Daily runs save the reached position under the current seed id one frame after death.
		if (GameManager.instance.currentGameIsDaily) {
			GameManager.instance.SaveProgress(PRandom.GetCurrentSeedId(), tposition);
		}

		hudManager.Lose();

		// WaitForSeconds counts scaled time, so these waits last longer in real time as the time
		// scale drops. The routine ends with time running at 0.2.
		yield return new WaitForSeconds(0.02f);
		Time.timeScale = 0.07f;
		yield return new WaitForSeconds(0.05f);

		foreach(Transform tr in fireFx) {
			Destroy(tr.gameObject);
		}

		Time.timeScale = 0.1f;
		yield return new WaitForSeconds(0.02f);
		Time.timeScale = 0.15f;
		yield return new WaitForSeconds(0.02f);
		Time.timeScale = 0.2f;
		yield return new WaitForSeconds(0.1f);
	}

	IEnumerator UseShield() {
		// In the tutorial, the shield gives one second of invulnerability and is kept. Otherwise
		// it is spent, hidden and gives two seconds.
		if (isTutorial) {
			temporaryUnvencible = 1f;
		} else {
			temporaryUnvencible = 2f;
			upgradeHasShield = false;
			shieldShipRender.renderer.enabled = false;
		}

		CameraFollower cf = null;
		if (!isTutorial) {
			cf = Camera.main.GetComponent<CameraFollower>();
			cf.Widen();
			cf.Shake();
		}

		// Plays the unstick sound three times, two frames apart.
		if (MusicManager.sfxEnabled)
			audio.PlayOneShot(unstickFx);

		yield return 0;
		yield return 0;

		if (MusicManager.sfxEnabled)
			audio.PlayOneShot(unstickFx);

		yield return 0;
		yield return 0;

		if (MusicManager.sfxEnabled)
			audio.PlayOneShot(unstickFx);

		if (isTutorial) {
			yield break;
		}

		yield return new WaitForSeconds(0.05f);

		cf.UnWiden();

		// Takes the upgrade entry for the current shield level, indexed from level 1, as the speed
		// factor in Update's formula.
		upgradeShieldSpeedIncr = UpgradesManager.instance.shieldUpgrades[UpgradesManager.instance.shieldLevel-1].value;

		// Ramps time from 0.1 back to 1. deltaTime / timeScale is close to the unscaled frame
		// time, so the scale rises by about 0.25 per real second, which takes roughly 3.6 seconds.
		Time.timeScale = 0.1f;
		while(Time.timeScale < 1f) {
			Time.timeScale += Time.deltaTime / Time.timeScale * 0.25f;
			yield return 0;
		}

		Time.timeScale = 1f;
		yield return 0;
	}

	public void Explode() {
		exploded = true;

		// Removing the box collider stops any further trigger hits on the ship.
		BoxCollider collider = ship.GetComponent<BoxCollider>();
		if (collider != null) {
			Destroy(collider);
		}

		if (MusicManager.sfxEnabled)
			audio.PlayOneShot(loseFx);
	}

	void MakeTrackCollider() {
		RailShaper[] rs = (RailShaper[])FindObjectsOfType(typeof(RailShaper));
		foreach(RailShaper r in rs) {
			// Adds a mesh collider to every RailShaper found in the scene.
			r.gameObject.AddComponent<MeshCollider>();
		}
	}

	public void UpdateCollider() {
		BoxCollider collider = ship.GetComponent<BoxCollider>();

		// Bounds start at 0, so the ship's own lane is always inside them. Offset -10 is not
		// scanned.
		int idmin = 0;
		int idmax = 0;

		for (int i = -9; i < 10; i++) {
			if (GetStick(i) != null) {
				if (i < idmin)
					idmin = i;
				if (i > idmax)
					idmax = i;
			}
		}

		// Width spans the outermost stuck offsets plus 2. Stuck cubes at -2 and 1 give width 5
		// centred at -0.5. With no stuck cubes, the width is 2 centred at 0.
		float size = idmax - idmin + 2;
		float center = (idmax + idmin) * 0.5f;
		collider.size = new Vector3(size, 0.5f, 1.6f);
		collider.center = new Vector3(center, 0f, 0.35f);
	}

	void HitLeftWall() {
		// This is the offset of the slot on lane -3. CheckInput only calls this after a refused
		// left move, so unless the ship is on lane -3, a stuck cube is there.
		int laneDif = -3 - lane;

		if (laneDif == 0) // estas en la izquierda, this should not happen
			return;

		// Only a cube matching the wall's color at this position breaks off. Otherwise the bump
		// does nothing.
		int color = GetLeftWallColor(tposition);
		
		CubeController cube = GetStick(laneDif);
		if (cube.colorIndex == color) {
			SetStick(laneDif, null);
			UpdateCollider();

			cube.isSticked = false;
			cube.tposition = tposition;
			cube.speed = speed;
			// The freed cube goes to the ship's lane minus 2, taken before the ship moves. The
			// ship then steps one lane left into the space and the multiplier rises by one.
			cube.lane = lane - 2;

			cube.Explode();
			cube.CollideWithWall();

			lane--;

			cube.PlayUnstickSnd();

			// SUMAMOS 1 PUNTO !!!
			multiplier++;
			hudManager.MultiplierIncreased();

			everUnstickWithWall = true;

		}
		
	}

	void HitRightWall() {
		// Mirrors HitLeftWall for the right wall at lane 3. Here the freed cube goes to the ship's
		// lane plus 2.
		int laneDif = 3 - lane;

		if (laneDif == 0) // estas en la derecha, this should not happen
			return;
		
		int color = GetRightWallColor(tposition);
		
		CubeController cube = GetStick(laneDif);
		if (cube.colorIndex == color) {
			SetStick(laneDif, null);
			UpdateCollider();
			
			cube.isSticked = false;
			cube.tposition = tposition;
			cube.speed = speed;
			cube.lane = lane + 2;
			
			cube.Explode();
			cube.CollideWithWall();
			
			lane++;

			cube.PlayUnstickSnd();
			
			// SUMAMOS 1 PUNTO !!!
			multiplier++;
			hudManager.MultiplierIncreased();
			everUnstickWithWall = true;
		}
	}

	int GetLeftWallColor(float atPosition) {
		// Returns the color of the first left-wall segment whose inclusive range fromTPos..toTPos
		// holds the position, or -1 if none does. It searches the whole scene on every call.
		SideLeftWall[] rs = (SideLeftWall[])FindObjectsOfType(typeof(SideLeftWall));
		foreach(SideLeftWall r in rs) {
			RailShaper rr = r.GetComponent<RailShaper>();
			if (rr.fromTPos <= atPosition && rr.toTPos >= atPosition) {
				return rr.colorIndex;
			}
		}
		return -1;
	}

	int GetRightWallColor(float atPosition) {
		// Mirrors GetLeftWallColor for segments that carry a SideRightWall.
		SideRightWall[] rs = (SideRightWall[])FindObjectsOfType(typeof(SideRightWall));
		foreach(SideRightWall r in rs) {
			RailShaper rr = r.GetComponent<RailShaper>();
			if (rr.fromTPos <= atPosition && rr.toTPos >= atPosition) {
				return rr.colorIndex;
			}
		}
		return -1;
	}

}
