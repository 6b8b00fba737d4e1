using UnityEngine;

/// <summary>
/// Has no behaviour of its own yet.
/// </summary>
public class CoinsPlacer_CS : MonoBehaviour
{

	// Use this for initialization
	void  Start ()
	{
	
	}

	// Update is called once per frame
	void  Update ()
	{
	
	}
}
