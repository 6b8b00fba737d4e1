/*
 * Cost confirmation popup for callers that pass their transform to StartPopup. StartPopup and
 * UpdatePopup compare general's coin total with the cost. OkClicked either deducts the cost and
 * sends PopupClosed(true) to the caller, or, when coins are short, opens the store with this popup
 * as its caller. The store's StoreClosed brings the popup back and re-runs UpdatePopup.
 */
using UnityEngine;

public class TracksPopup_CS : MonoBehaviour {
	

	public UIPanel thisUIPanel;
	public TweenAlpha thisTweenAlphaMid;
	
	public StorePopup_CS storePopup;
	public UIPanel storePanel;
	public TweenAlpha StorePanelTa;
	
	private Transform caller;
	
	public GeneralControl_CS general;
	
	public UILabel titleLabel;
	public UILabel textLabel;
	public UILabel priceLabel;
	public UILabel needLabel;
	public UILabel okLabel;
	public UILabel innerTitleLabel;
	public UILabel unlockLabel;
	
	public bool moreCoins = false;
	private int cost = 0;
	
	private int coins = 0;
	
	private string okLabelText;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	public void StartPopup(Transform theCaller, string theTitle, string theText, string priceText, int theCost, string okText) {
		caller = theCaller;
		cost = theCost;
		titleLabel.text = theTitle;
		textLabel.text = theText;
		priceLabel.text = "" + theCost;
		// okText only chooses between Upgrade and Unlock wording.
		if(okText == "UPGRADE")
		{
			unlockLabel.text = "Upgrade\n";	
		}
		else
		{
			unlockLabel.text = "Unlock\n";	
		}
		coins = general.GetCoins();
		if(coins >= cost) {
			moreCoins = false;
			needLabel.text = "";
		}
		else {
			moreCoins = true;
		}
	}
	
	public void UpdatePopup() {
		coins = general.GetCoins();
		if(coins >= cost) {
			moreCoins = false;
			needLabel.text = "";
		}
		else {
			moreCoins = true;
			// A cost of 500 with 320 coins shows "NEED 180 MORE".
			int need = cost - coins;
			needLabel.text = "NEED " + need + " MORE";
		}
	}
	
	public void CancelClicked() {
		caller.SendMessage("PopupClosed",false);	
	}
	
	public void OkClicked() {
		if(moreCoins) {
			storePanel.gameObject.SetActive(true);
			storePopup.StartStore(transform);
			StorePanelTa.PlayForward();
			// The popup stays half faded behind the store until StoreClosed restores alpha 1.
			thisUIPanel.alpha = 0.5f;
		}
		else {
			// Callers with UpgradeItem_CS get the workshop sound; all others get kaChing.
			if(caller.GetComponent<UpgradeItem_CS>() == null)
			{
			SFXManager.Instance.kaChing();
			}
			else
			{
				SFXManager.Instance.workshop();
			}
			coins = coins - cost;
			general.SetCoins(coins);
			caller.SendMessage("PopupClosed",true);
		}
	}

	
	public void TweenEnd(UIPanel popupPanel)
	{
		// Deactivates the panel only once its fade has dropped below 0.1 alpha.
		if(popupPanel.alpha<0.1f)
		{
			popupPanel.gameObject.SetActive(false);
		}
	}
	
	public void StoreClosed(bool bought)
	{
		StorePanelTa.PlayReverse();
		thisUIPanel.alpha = 1f;
		UpdatePopup();
	}

}
