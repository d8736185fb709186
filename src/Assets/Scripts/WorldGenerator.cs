/*
 * Lays out numLanes lane objects along x in Awake, centred on the origin, with lane 0 at the
 * largest x and each next lane laneWidth further toward negative x. Lane queries read the
 * instantiated objects, so they need Awake to have run. The hill helpers map a z position to a
 * tilt angle and a height using hillBegin and hillEnd.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class WorldGenerator : MonoBehaviour
{
    public GameObject laneFab;
    public int		  numLanes;
    public float      laneWidth;
    public float      laneLength;

    public Transform hillBegin;
    public Transform hillEnd;
    public float     hillStartAngle;

    private List<GameObject> lanes;

    public static WorldGenerator FindWorldGenerator()
    {
        GameObject world = GameObject.FindGameObjectWithTag("World");
        // FindGameObjectWithTag returns null when no object carries the World tag, so one must
        // exist in the scene.
        return world.GetComponent<WorldGenerator>();
    }

	// Use this for initialization
	void Awake () {
        addLanes();
    }
	
    void addLanes()
    {
        lanes = new List<GameObject>();
        float totalWidth = 0.0f;
        
        // calculate total width of the lanes
        if((numLanes % 2) == 1)
        {
            // totalWidth is the x of lane 0's centre. Three lanes of width 2 give 2, for centres
            // 2, 0 and -2. Four lanes give 2*2-1 = 3, for centres 3, 1, -1 and -3.
            totalWidth = Mathf.Floor((float)(numLanes/2)) * laneWidth;
        }
        else
        {
            totalWidth = Mathf.Floor(numLanes / 2.0f) * laneWidth - 0.5f * laneWidth;
        }

        // create
        for(int i = 0; i < numLanes; i++)
        {
            float position = totalWidth - i * laneWidth;
            Vector3 pos = new Vector3(position, 0.0f,0.0f);
            Quaternion rot = Quaternion.Euler(new Vector3(90.0f, 0.0f, 0.0f));
            GameObject lane = Instantiate(laneFab, pos, rot);
            lane.transform.localScale = new Vector3(laneWidth, laneLength, 0.1f);
            lanes.Add(lane);
        }
    }

    public float getLeftBound()
    {
        return LeftBoundForLane(0);
    }

    public float getRightBound()
    {
        return RightBoundForLane(lanes.Count - 1);
    }

    public int GetRightLaneID()
    {
        return numLanes - 1;
    }

    public int GetLeftLaneID()
    {
        return 0;
    }

    public float RightBoundForLane(int laneID)
    {
        GameObject laneObject = lanes[laneID];
        // Right here means the smaller-x edge, because lanes run from +x (lane 0) toward -x.
        // localScale.x equals the lane width because lanes are created without a parent.
        return laneObject.transform.position.x - laneObject.transform.localScale.x / 2.0f;
    }

    public float LeftBoundForLane(int laneID)
    {
        GameObject laneObject = lanes[laneID];
        return laneObject.transform.position.x + laneObject.transform.localScale.x / 2.0f;
    }

    public float CenterXForLane(int laneID)
    {
        // Out-of-range ids return float.MaxValue instead of throwing, unlike the bound methods,
        // which index the list directly.
        if(laneID < 0 || laneID >= lanes.Count)
        {
            return float.MaxValue;
        }

        GameObject laneObject = lanes[laneID];
        return laneObject.transform.position.x;
    }

    public int GetLaneContainingX(float xCoordinate)
    {
        int resultLane = -1;
        for(int i=0; i < lanes.Count; i++)
        {
            GameObject laneObject = lanes[i];
            float leftBound = LeftBoundForLane(i);
            float rightBound = RightBoundForLane(i);

            // Both comparisons are strict, so an x on a shared edge matches no lane and gives -1.
            // With centres 2, 0 and -2 and width 2, x = 0.5 gives lane 1 but x = 1 gives -1.
            if(xCoordinate < leftBound && xCoordinate > rightBound)
            {
                resultLane = i;
            }
        }

        return resultLane;
    }

    public GameObject GetLane(int lane)
    {
        return lanes[lane];
    }

    public float HillAngleForPosition(float zPosition)
    {
        Vector3 endPos = hillEnd.position;
        Vector3 beginPos = hillBegin.position;

        float totalDz = endPos.z - beginPos.z;
        float dz = zPosition - beginPos.z;
        // Mathf.Lerp clamps the fraction, so z before hillBegin gives hillStartAngle and z past
        // hillEnd gives 0. With begin z 0 and end z 100, z 25 gives 0.75 of hillStartAngle.
        return Mathf.Lerp(hillStartAngle, 0.0f, dz/totalDz);
    }

    public float HillYPosition(float zPosition)
    {
        float height = hillEnd.position.y - hillBegin.position.y;
        float beginHeight = hillBegin.position.y;
        float hillAngle = HillAngleForPosition(zPosition);
        // With hillStartAngle 45, the midpoint gives sin(-π/2) = -1, so y is beginHeight minus
        // height. At hillEnd the sine is 0, and y returns to beginHeight.
        return height * Mathf.Sin(4 * Mathf.PI * (hillAngle - hillStartAngle) / 180) + beginHeight;
    }

}
