using UnityEngine;

/// <summary>
/// Home menu: keeps the coin balance and its label, and fades between the tracks, cars and
/// upgrades panels and the bundle, video and store panels.
/// </summary>
public class GeneralControl_CS : MonoBehaviour {

	public UILabel coinsLabel;

	public TweenAlpha tracksPanelTa;

	public UIPanel carsPanel;
	public TweenAlpha carsPanelTa;

	public UIPanel upgradesPanel;
	public TweenAlpha upgradesPanelTa;

	public UIPanel bundlePanel;
	public TweenAlpha bundlePanelTa;

	public TweenAlpha videoPanelTa;
	public TweenAlpha storePanelTa;

	public GameObject banner;

	void Start () {
		// A run can leave the time scale at 0 (exit from the pause menu) or 2.
		Time.timeScale = 1f;
		ShowCoins();
	}

	public int GetCoins() {
		return DataInterface_CS.GetInt("Coins");
	}

	public void SetCoins(int coins) {
		DataInterface_CS.SetInt("Coins", coins);
		ShowCoins();
	}

	void ShowCoins() {
		coinsLabel.text = string.Format("{0:N0}", GetCoins());
	}

	public void TracksToCars() {
		tracksPanelTa.PlayReverse();
		carsPanel.gameObject.SetActive(true);
		carsPanelTa.PlayForward();
	}

	public void CarsToUpgrades() {
		carsPanelTa.PlayReverse();
		upgradesPanel.gameObject.SetActive(true);
		upgradesPanelTa.PlayForward();
	}

	public void openBundle() {
		bundlePanel.gameObject.SetActive(true);
		bundlePanelTa.PlayForward();
	}

	public void openRate() {
		AppraterScript.ShowRaterPopup();
	}

	public void VideoClosed() {
		videoPanelTa.PlayReverse();
	}

	public void StoreClosed(bool bought) {
		storePanelTa.PlayReverse();
		ShowCoins();
	}

	public void removeBanner() {
		if(banner != null) {
			banner.SetActive(false);
		}
	}
}
