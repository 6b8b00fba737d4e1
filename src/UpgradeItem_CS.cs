using UnityEngine;

/// <summary>
/// One upgrade of the selected car (ENGINE, STABILITY, WHEELS or TRACTION), levels 0 to 5. A tap
/// opens the upgrade popup, which reports back through PopupClosed.
/// </summary>
public class UpgradeItem_CS : MonoBehaviour {

	public string upgradeName;
	public string description;

	public UILabel levelLabel;
	public UILabel costLabel;

	/// <summary>
	/// One per car, at index carNum - 1; cost holds the price of each of the 5 levels.
	/// </summary>
	public UpgradeItemSettings_CS[] settings;

	public TracksPopup_CS popup;
	public UIPanel popupPanel;
	public TweenAlpha popupPanelTa;

	private int maxLevel = 5;
	private CarsItem_CS car;
	private int level;

	public void SetSettings(CarsItem_CS aCar) {
		car = aCar;
		level = DataInterface_CS.GetInt(LevelKey());
		levelLabel.text = "LEVEL " + level + "/" + maxLevel;
		if(level < maxLevel) {
			costLabel.text = "" + GetCost();
		}
		else {
			costLabel.text = "MAX";
		}
	}

	public void OnClick() {
		if(level < maxLevel) {
			popupPanel.gameObject.SetActive(true);
			popup.StartPopup(transform, upgradeName, description, "UPGRADE FOR ", GetCost(), "UPGRADE");
			popupPanelTa.PlayForward();
		}
	}

	public void PopupClosed(bool done) {
		popupPanelTa.PlayReverse();
		if(done) {
			DataInterface_CS.SetInt(LevelKey(), level + 1);
			SetSettings(car);
		}
	}

	// The same key GameControl_CS reads, e.g. "Car_2_ENGINE_Level".
	string LevelKey() {
		return "Car_" + car.carNum + "_" + upgradeName + "_Level";
	}

	int GetCost() {
		return settings[car.carNum - 1].cost[level];
	}
}
