using UnityEngine;

public class ButtonsAction : MonoBehaviour {

    // Use this for initialization
    void Start()
    {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// Press handler with an empty body; pressing does nothing.
    /// </summary>
    void OnPress(bool isDown)
    {
        
    }
}
