/*
 * InitSegment stores a segment number and passes it to every EasyHill2DNode on this object and its
 * children, asking each one to set its point using the hill multiplier.
 */
using UnityEngine;

public class TrackSegment_CS : MonoBehaviour {
	
	public int segmentNum;
	public float segmentDim;
	// Use this for initialization
	void Start () {
	
	}
	
	public void InitSegment(int segmentNumRec, float hillMultipier){
		
		segmentNum = segmentNumRec;
		
		EasyHill2DNode[] hillNodes = GetComponentsInChildren<EasyHill2DNode>();
		foreach(EasyHill2DNode hillNode in hillNodes){
			hillNode.segmentNum = segmentNum;
			hillNode.SetPointBySegmentNum(hillMultipier);	
		}
	}
	
	
	// Update is called once per frame
	void Update () {
	
	}
}
