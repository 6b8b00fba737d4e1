using UnityEngine;

/// <summary>
/// Placeholder component with empty Start and Update.
/// </summary>
public class CounterCoins : MonoBehaviour {

	// Use this for initialization
	private void Start() {
	
	}
	
	// Update is called once per frame
	private void Update() {
	
	}
}
