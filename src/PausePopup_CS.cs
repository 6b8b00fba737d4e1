using UnityEngine;

/// <summary>
/// Pause menu that forwards its button clicks to whoever opened it. StartPopup must be called first
/// to store the caller. Each click sends a message with the same name to that caller.
/// </summary>
public class PausePopup_CS : MonoBehaviour {

	public UIPanel thisUIPanel;
	public TweenAlpha thisTweenAlphaMid;
	private Transform caller;

	void Start () {

	
	}

	// Update is called once per frame
	void Update () {
	
	}

	public void StartPopup(Transform theCaller)
	{
		this.caller = theCaller;
	}

	public void ExitClicked()
	{
		caller.SendMessage("ExitClicked", false);
	}

	public void ResumeClicked()
	{
		caller.SendMessage("ResumeClicked", false);
	}

	public void RestartClicked()
	{
		caller.SendMessage("RestartClicked", true);
	}



	/// <summary>
	/// Hides the panel once its fade-out has brought alpha below 0.1.
	/// </summary>
	public void TweenEnd(UIPanel popupPanel)
	{
		if(popupPanel.alpha < 0.1f)
		{
			popupPanel.gameObject.SetActive(false);
		}
	}
}
