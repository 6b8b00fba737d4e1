/*
 * Holds inspector fields for track generation: toggle flags, segment prefab and instance lists, a
 * random index list, segment count, hill multiplier and container; Start does nothing.
 */
using UnityEngine;
using System.Collections.Generic;

public class TrackAutoGen_CS : MonoBehaviour {

	public bool generate;
	public bool deleteAll;
	
	public bool generateRndIndex;
	public bool activatePrefabs;
	public bool deactivatePrefabs;
	
	public List<TrackSegment_CS> trackSegmentsPrefabs = new List<TrackSegment_CS>();
	public List<TrackSegment_CS> trackSegments = new List<TrackSegment_CS>();
	public List<int> rndIndex = new List<int>();
	
	public int segments = 10;
	public float hillMultiplier = 3;
	public Transform trackContainer;
	
	// Use this for initialization
	void Start () {
	
	}
}
