using UnityEngine;

/// <summary>
/// Runs in the editor too, so its inspector flags can be used without entering play mode.
/// </summary>
[ExecuteInEditMode]
public class TrackCleaner_CS : MonoBehaviour {

	public bool clean;

	public bool getSegments;
	/// <summary>
	/// Distance between segments, same 300 spacing as track reward steps.
	/// </summary>
	private float segmentsInitDist = 300;
	
	public bool setSegmentsOff;
	public bool setSegmentsOn;

	// Use this for initialization
	void Start () {
	
	}
	
	
	// Update is called once per frame
	void Update () {
	
	}
	

}
