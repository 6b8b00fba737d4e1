using UnityEngine;

/// <summary>
/// Shows the video bonus bought so far, 10% per VideoProfitMultiplier level.
/// </summary>
public class ProfitButton : MonoBehaviour {

	public UILabel label;

	void Start () {
		updateValues();
	}

	public void updateValues() {
		label.text = "+" + (10 * DataInterface_CS.GetInt("VideoProfitMultiplier")) + "%";
	}
}
