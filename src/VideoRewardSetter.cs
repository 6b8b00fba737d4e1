using UnityEngine;

/// <summary>
/// Shows the coins a reward video pays: 10,000 plus 10% per VideoProfitMultiplier level.
/// </summary>
public class VideoRewardSetter : MonoBehaviour {

	public UILabel label;

	void Start () {
		updateValue();
	}

	public void updateValue() {
		// Same formula as the payout in StorePopup_CS.
		label.text = string.Format("{0:N0}", (int)(10000 * (1.0 + (0.1 * DataInterface_CS.GetInt("VideoProfitMultiplier")))));
	}
}
