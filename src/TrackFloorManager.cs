/*
 * Keeps a row of floor segments along z, from the camera to 20 units past the main cube, by
 * cloning firstSegment. Every Update rebuilds the list. Segments behind the camera are destroyed,
 * except firstSegment, which stays alive as the clone template but leaves the list. Clones are
 * then placed one unit apart past the furthest segment.
 */
using UnityEngine;
using System.Collections.Generic;

public class TrackFloorManager : MonoBehaviour {
  public GameObject firstSegment;
  LinkedList<GameObject> floorSegments = new LinkedList<GameObject>();
  public MainCubeController mainCube;
  public Camera mainCamera;

	void Start () {
    floorSegments.AddLast(firstSegment);
	}

	void Update () {
    GenerateFloor(mainCamera.transform.position.z, mainCube.transform.position.z + 20);
	}

  void GenerateFloor(float frompos, float topos) {
    LinkedList<GameObject> newFloorSegments = new LinkedList<GameObject>();
    // higherPos starts at 0, so new segments begin at z = 1 or later. If the furthest segment is
    // at 12 and topos is 15, clones go at 13 and 14.
    float higherPos = 0;
    foreach (GameObject floorSegment in floorSegments) {
      if(floorSegment.transform.position.z > higherPos) {
        higherPos = floorSegment.transform.position.z;
      }
      if(floorSegment.transform.position.z < frompos) {
        if(floorSegment != firstSegment) {
          Destroy(floorSegment);
        }
      } else {
        newFloorSegments.AddLast(floorSegment);
      }
    }
    higherPos++;
    for(; higherPos < topos; higherPos ++) {
      GameObject floorSegment = (GameObject)GameObject.Instantiate(firstSegment);
      Vector3 floorSegment_pos = floorSegment.transform.position;
      floorSegment_pos.z = higherPos;
      floorSegment.transform.position = floorSegment_pos;
      newFloorSegments.AddLast(floorSegment);
    }
    floorSegments = newFloorSegments;
  }
}
