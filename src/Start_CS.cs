using UnityEngine;

/// <summary>
/// Splash start-up: sets the frame rate cap, waits two seconds, clears the "menu" flag, then loads
/// the loading scene.
/// </summary>
public class Start_CS : MonoBehaviour 
{
	void Start ()
	{
		Invoke("StartHome", 2f);
		Application.targetFrameRate = 60;
	}

	private void StartHome()
	{
		DataInterface_CS.SetBool("menu", false);

		Application.LoadLevel("LoadingHomeMenu");
	}

}
