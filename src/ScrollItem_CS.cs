using UnityEngine;

public class ScrollItem_CS : MonoBehaviour {

	UIScrollView scrollView;
	float itemsSetp = 300f; 

	void Start () {
	
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
