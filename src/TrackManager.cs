/*
 * Spawns obstacle cubes and gems along the spline just ahead of the main cube. Each Update builds
 * a window that starts half a unit behind the cube's track position (clamped to at least
 * startAtPosition + 1 and at least 2) and ends one unit ahead. When the window end reaches
 * nextCubePos or nextGemPos, one pattern is laid down and that position moves forward. Cube
 * colors, gaps and gem counts come from PRandom, called with an integer derived from the track
 * position.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TrackManager : MonoBehaviour {
  public int activeColors = 3;
  public SplineManager spline;
  public GameObject cubePrefab;
  public GameObject[] gemsPrefabs;
  float lastCubePos = 0, nextCubePos = 2;
  float lastBigPatternPos = 0;
  float nextGemPos = 2, lastGemPos = 0;
  public MainCubeController mainCube;
  public Camera mainCamera;
  /// <summary>
  /// Holds one material per color index, created on first use in AddCube, so cubes of the same
  /// color share it.
  /// </summary>
  Material[] shipMaterials;
  PatternLoader patterns;
  public bool isTutorial = false;

	void Start () {
		shipMaterials = new Material[activeColors];
    patterns = GetComponent<PatternLoader>();
    // Cubes start one unit past the configured start position, but never before 2.
    nextCubePos = GameManager.instance.startAtPosition +1f;
    if(nextCubePos < 2f) nextCubePos = 2f;
	}

	void Update () {
    float fromPos = mainCube.tposition - 0.5f;
    if(fromPos < GameManager.instance.startAtPosition + 1f) fromPos = GameManager.instance.startAtPosition + 1f;
    if(fromPos < 2.0f) fromPos = 2.0f;
    GenerateCubes(fromPos, mainCube.tposition + 1f);
    GenerateGems(fromPos, mainCube.tposition + 1f);
	}

  void GenerateCubes(float frompos, float topos) {
    // At most one cube pattern is added per frame.
    if(frompos > topos) return;
    if(topos >= nextCubePos) {
      AddPattern(nextCubePos);
    }
  }

  void AddPattern(float pos) {
    // A big pattern is required once 5 units have passed since the last one; otherwise only
    // non-big patterns are accepted. For example, with the last big pattern at 3 and pos at 8.2,
    // the gap is 5.2, so the pattern must be big.
    bool mustBig = (pos - lastBigPatternPos) >= 5f;
    if(isTutorial) mustBig = false;
    // Tutorial levels other than 1 and 2 return without moving nextCubePos, so this check repeats
    // every frame.
    if(isTutorial && TutorialManager.currentLevel != 1 && TutorialManager.currentLevel != 2) return;
    if(isTutorial) {
      if(pos < mainCube.tposition + 1.4f) pos = mainCube.tposition + 1.4f;
    }
    PatternLoader.Pattern pattern;
    bool isBig = false;
    int tryCount = 0;
    // Retries with the seed raised by one each time. The loop ends only when the loader returns a
    // pattern whose bigness matches mustBig.
    do {
      pattern = patterns.GetRandomPattern((int)(pos * 100f) + tryCount);
      isBig = pattern.IsBig();
      tryCount++;
    } while(isBig != mustBig);
    if(isBig) lastBigPatternPos = pos;
    // Each pattern line moves 0.05 along the track. Its colors map to lanes counting up from -3,
    // and each nonzero entry gets a cube. For example, {0,1,1,0,...} puts cubes in lanes -2 and
    // -1.
    foreach(var line in pattern.lines) {
      int lane = -3;
      foreach(int c in line.colors) {
        if(c!=0) {
          AddCube(lane, pos);
        }
        lane++;
      }
      pos += 0.05f;
    }
    // Leaves a gap of 0.1 to 0.35 after the pattern's last line.
    nextCubePos = pos + PRandom.Range((int)(nextCubePos * 10f), 0.1f, 0.35f);
  }

  /// <summary>
  /// Places a cube one lane toward the centre at the main cube's position and sticks it to the
  /// cube. Lane 0 or below moves right; other lanes move left.
  /// </summary>
  public void AddCubeStickedForTutorialStep() {
    int lane = mainCube.lane;
    if(lane > 0) lane--;
    else lane++;
    GameObject newCube = AddCube(lane, mainCube.tposition);
    mainCube.Stick(newCube.GetComponent<CubeController>());
  }

  GameObject AddCube(int lane, float pos)
  {   
    GameObject cube = (GameObject)GameObject.Instantiate(cubePrefab);
    CubeController controller = cube.GetComponent<CubeController>();
    cube.transform.parent = transform;
    controller.lane = lane;
    controller.tposition = pos;
    // The color index selects both the shared material and GameManager.colors.
    int ci = PRandom.Range((int)(pos * 100f), 0, activeColors);
    Material material = shipMaterials[ci];
    if(material == null) {
      // A copy of the controller's shared material is tinted, so the shared original keeps its
      // color.
      material = (Material)GameObject.Instantiate(controller.GetSharedMaterial());
      material.color = GameManager.colors[ci];
      shipMaterials[ci] = material;
    }
    controller.SetColorIndex(ci, material);
    controller.mainCube = mainCube;
    controller.spline = spline;
    cube.transform.position = spline.GetPositionAtTime(pos);
    cube.transform.rotation = spline.GetRotationAtTime(pos);
    lastCubePos = nextCubePos;
    return cube;
  }

  void GenerateGems(float frompos, float topos) {
    if(frompos > topos) return;
    if(topos >= nextGemPos) {
      // A coroutine is used so the gems of one pattern appear one per frame.
      StartCoroutine(AddGemPattern(nextGemPos));
    }
  }

  IEnumerator AddGemPattern(float pos) {
    // The gem count and the lane come from PRandom, seeded with pos scaled by 100 and by 101.
    int gems = PRandom.Range((int)(pos * 100f), 2, 20);
    int lane = PRandom.Range((int)(pos * 101f), -3, 4);
    if(isTutorial) {
      // Tutorial levels other than 7 exit before nextGemPos moves, so the check repeats every
      // frame.
      if(TutorialManager.currentLevel != 7) yield break;
      if(pos < mainCube.tposition + 1.4f) pos = mainCube.tposition + 1.4f;
      gems = 6;
    }
    float post = pos;
    float separation = 0.01f;
    // nextGemPos is moved before the first yield, so the next frame does not start the same
    // pattern again. With pos 10 and 8 gems, the next pattern comes at 10.08 plus 0 to 0.5.
    nextGemPos = post + (separation * gems) + PRandom.Range((int)(nextGemPos * 20f), 0.0f, 0.5f);
    int i = 0;
    // Only upgradeGemsQ tenths of the slots get gems, always the last ones. With 10 gems and
    // upgradeGemsQ 3, defqgems is 3: seven slots are skipped, then gems are placed at pos+0.07,
    // 0.08 and 0.09.
    float qmultiplier = mainCube.upgradeGemsQ*0.1f;
    int defqgems = (int)Mathf.Ceil(gems*qmultiplier);
    if(isTutorial) defqgems = 6;
    while(i < gems - defqgems) {post += separation; i ++;}
    while(i < gems) {
      AddGem(lane, post);
      post += separation;
      i++;
      yield return 0;
    }
  }

  void AddGem(int lane, float pos)
  {
    // The prefab is picked with UnityEngine.Random, not PRandom.
    GameObject gem = (GameObject)GameObject.Instantiate(gemsPrefabs[Random.Range(0, gemsPrefabs.Length)]);
    GemController controller = gem.GetComponent<GemController>();
    gem.transform.parent = transform;
    controller.lane = lane;
    controller.tposition = pos;
    controller.mainCube = mainCube;
    gem.transform.position = spline.GetPositionAtTime(pos);
    gem.transform.rotation = spline.GetRotationAtTime(pos);
    lastGemPos = nextGemPos;
  }
}
