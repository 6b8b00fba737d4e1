using UnityEngine;

/// <summary>
/// A point of a hill's outline. Each track segment raises its points by the segment number, so
/// later segments lie higher.
/// </summary>
public class EasyHill2DNode : MonoBehaviour {

	public int segmentNum;

	private bool baseSet = false;
	private float baseY;

	public void SetPointBySegmentNum(float hillMultiplier) {
		// The original height is kept so a repeated call does not stack the offset.
		if(!baseSet) {
			baseY = transform.localPosition.y;
			baseSet = true;
		}
		transform.localPosition = new Vector3(transform.localPosition.x, baseY + (segmentNum * hillMultiplier), transform.localPosition.z);
	}
}
