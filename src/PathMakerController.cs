/*
 * Extends the rails along the spline ahead of the player. Each frame it steps its own transform
 * forward in 0.01 increments up to 1.5 spline units past mainCube.tposition, and every RailShaper
 * may add a section at each step. Every 0.5 to 2 seconds, timed from the seeded PRandom table, it
 * ends the current left or right side wall and switches to a pooled or freshly cloned one.
 */
using UnityEngine;
using System.Collections.Generic;

public class PathMakerController : MonoBehaviour
{
    public SplineManager spline;
    public float createdSplineUpToTime;
    public MainCubeController mainCube;

    RailShaper[] shapers;

    public RailShaper sideLeft;
    public RailShaper sideRight;

    RailShaper sideLeftStart;
    RailShaper sideRightStart;

    public List<RailShaper> sideLeftUnused = new List<RailShaper>();
    public List<RailShaper> sideRightUnused = new List<RailShaper>();

    float nextChangeLeft = 2f;
    float nextChangeRight = 2f;

    // Use this for initialization
    void Start()
    {
        sideLeftStart = sideLeft;
        sideRightStart = sideRight;
        shapers = (RailShaper[])FindObjectsOfType(typeof(RailShaper));
        // The two side walls are excluded because they are swapped over time and are fed through
        // sideLeft and sideRight instead.
        shapers = System.Array.FindAll(shapers, (theSide) => theSide != sideLeft && theSide != sideRight);

        nextChangeLeft -= Time.deltaTime;
    }

    // Update is called once per frame
    void Update()
    {
        nextChangeLeft -= Time.deltaTime;
        nextChangeRight -= Time.deltaTime;

        CreateUpToTime(mainCube.tposition + 1.5f);

        if (nextChangeLeft <= 0)
        {
            ChangeSideLeft();
        }
        if (nextChangeRight <= 0)
        {
            ChangeSideRight();
        }
    }

    void CreateUpToTime(float time)
    {
        while (createdSplineUpToTime < time)
        {
            createdSplineUpToTime += 0.01f;
            // Each RailShaper decides for itself whether this step moved enough to add a section.
            Vector3 position = spline.GetPositionAtTime(createdSplineUpToTime);
            Quaternion rot = spline.GetRotationAtTime(createdSplineUpToTime);
            transform.position = position;
            transform.rotation = rot;

            foreach (RailShaper shaper in shapers)
            {
                shaper.AddSegment();
            }
            sideLeft.AddSegment();
            sideRight.AddSegment();
        }
    }

    void ChangeSideLeft()
    {
        // The table position comes from spline progress, e.g. 3.27 gives 32, so a given seed
        // yields the same wall changes. The right side adds 512 to read a different part of the
        // table.
        nextChangeLeft = PRandom.Range((int)(createdSplineUpToTime * 10), 0.5f, 2);
        GameObject newSide;
        // A pooled wall is reused only once more than ten are waiting; it is reset and taken from
        // the front of the list.
        if (sideLeftUnused.Count > 10)
        {
            newSide = sideLeftUnused[0].gameObject;
            newSide.GetComponent<RailShaper>().Reset();
            sideLeftUnused.RemoveAt(0);
        }
        else
        {
            newSide = (GameObject)Instantiate(sideLeftStart.gameObject);
            newSide.transform.parent = sideLeft.transform.parent;
        }

		// A forced final section closes the old wall at the current position even if it moved too
		// little. The starting wall is never marked unused, so it never enters the pool.
		sideLeft.AddSegment (true);
        if (sideLeft != sideLeftStart)
        {
            sideLeft.MarkUnused();
        }
        sideLeft = newSide.GetComponent<RailShaper>();
        sideLeft.SetRandomColor();
    }

    void ChangeSideRight()
    {
        nextChangeRight = PRandom.Range((int)(createdSplineUpToTime * 10) + 512, 0.5f, 2);
        GameObject newSide;
        if (sideRightUnused.Count > 10)
        {
            newSide = sideRightUnused[0].gameObject;
            newSide.GetComponent<RailShaper>().Reset();
            sideRightUnused.RemoveAt(0);
        }
        else
        {
            newSide = (GameObject)Instantiate(sideRightStart.gameObject);
            newSide.transform.parent = sideRight.transform.parent;
        }

        sideRight.AddSegment(true);
        if (sideRight != sideRightStart)
        {
            sideRight.MarkUnused();
        }

        sideRight = newSide.GetComponent<RailShaper>();
        sideRight.SetRandomColor();
    }
}
