/*
 * Runs the car selection screen. The car item centred in the scroll list reports itself through
 * SetCarVisible, and Next either saves that car and moves on to upgrades or opens an unlock popup
 * or the bundle offer. PopupClosed and bundleBuy close the popup, restore the list and unlock the
 * chosen car or the whole bundle.
 */
using UnityEngine;

public class CarsControl_CS : MonoBehaviour
{
	private CarsItem_CS carsItem;
	public UpgradeItem_CS[] upgradItems;
	//Panel dello scroll list delle machine
	public UIPanel thisUIPanel;
	//Tween alpha (per far emergere e scomparire)
	public TweenAlpha thisTweenAlphaMid;
	//General control
	public GeneralControl_CS general;
	//Tracks popup;
	public TracksPopup_CS popup;
	//Popup Panel
	public UIPanel popupPanel;
	//Popup panel Tweener
	public TweenAlpha popupPanelTa;
	//Sprite preview
	public UI2DSprite sprite;
	//Gestione machine in bunlde
	public CarsItem_CS[] bundleCars;
	public TracksItem_CS[] bundleTracks;
	// Use this for initialization
	void  Start ()
	{
		// Car_1 is stored as unlocked each time this screen starts.
		DataInterface_CS.SetBool("Car_1",true);
	}

	void  MyUpdate ()
	{
	
	}

	public void SetCarVisible (CarsItem_CS aCarsItem)
	{
		carsItem = aCarsItem;
	}

	public CarsItem_CS GatCarsItem() {
		return carsItem;
	}


	public void Next() {
			
		// For an unlocked car, its number is saved as the selection, the screen switches, and
		// every upgrade item is set up for that car.
		if(carsItem.isUnlock){
			DataInterface_CS.SetInt("Car_Selected",carsItem.carNum);
			general.CarsToUpgrades();
			foreach (UpgradeItem_CS item in upgradItems)
			{
				item.SetSettings(carsItem);
			}
		}else{
			
			if(carsItem.isBundle){
				// This stays true only when no bundle car and no bundle track is unlocked yet;
				// then the bundle offer opens, and otherwise the normal unlock popup for this car
				// is shown.
				bool isUnlockAll = true;
				for(int i = 0; i < bundleCars.Length; i++){
					if(bundleCars[i].isUnlock){
						isUnlockAll = false;
					}
				}

				for(int i = 0; i < bundleTracks.Length; i++){
					if(bundleTracks[i].isUnlock){
						isUnlockAll = false;
					}
				}
				
				if(isUnlockAll) {
					general.openBundle();
				}else{
					popupPanel.gameObject.SetActive(true);
					popup.StartPopup(transform,carsItem.name,carsItem.description,"UNLOCK FOR ",carsItem.costToUnlock,"UNLOCK");
					sprite.sprite2D = carsItem.preview;
					sprite.transform.localScale = new Vector3(1f,1f,1f);
					popupPanelTa.PlayForward();
					thisTweenAlphaMid.PlayReverse();
				}
				return;
			}
			
			popupPanel.gameObject.SetActive(true);
			popup.StartPopup(transform,carsItem.name,carsItem.description,"UNLOCK FOR ",carsItem.costToUnlock,"UNLOCK");
			sprite.sprite2D = carsItem.preview;
			sprite.transform.localScale = new Vector3(1f,1f,1f);
			popupPanelTa.PlayForward();
			thisTweenAlphaMid.PlayReverse();
		}
	}

	/// <summary>
	/// The popup fades out and the car list fades back in; the car is unlocked only when the popup
	/// reports a purchase.
	/// </summary>
	public void PopupClosed(bool unlocked){

		popupPanelTa.PlayReverse();
		thisTweenAlphaMid.PlayForward();
		if(unlocked) {
			carsItem.SetUnlock();
		}else{

		}
	}

	/// <summary>
	/// Every car and every track in the bundle arrays is unlocked at once.
	/// </summary>
	public void bundleBuy(){
		popupPanelTa.PlayReverse();
		thisTweenAlphaMid.PlayForward();
		for(int i = 0; i < bundleCars.Length; i++){
			bundleCars[i].SetUnlock();
		}

		for(int i = 0; i < bundleTracks.Length; i++){
			bundleTracks[i].SetUnlock();
		}
	}
}
