/*
 * Acts on the track item most recently reported as centred in the list. Next either stores it as
 * the selected track and moves on to car selection, or opens the unlock popup with the item's
 * cost. The popup answers through PopupClosed, which unlocks the item when asked, and bundleBuy
 * unlocks every car and track in the bundle arrays.
 */
using UnityEngine;

public class TracksControl_CS : MonoBehaviour {
	
	private TracksItem_CS tracksItem;
	
	public UIPanel thisUIPanel;
	public TweenAlpha thisTweenAlphaMid;
	
	public GeneralControl_CS general;
	
	public TracksPopup_CS popup;
	public UIPanel popupPanel;
	public TweenAlpha popupPanelTa;
	
	public UI2DSprite sprite;

	public CarsItem_CS[] bundleCars;
	public TracksItem_CS[] bundleTracks;
	
	// Use this for initialization
	void Start () {

		// Track 1 is stored as unlocked on every start.
		DataInterface_CS.SetBool("Track_1", true);
	}
	
	void MyUpdate () {

		
		
	}
	
	public void SetTrackVisible(TracksItem_CS aTracksItem) {
		tracksItem = aTracksItem;
	}
	
	public void Next() {
		
		
		if(tracksItem.isUnlock) {
			DataInterface_CS.SetInt("Track_Selected", tracksItem.trackNum);
			general.TracksToCars();
		}
		else {
			
			if(tracksItem.isBundle)
			{
				// zero stays true only if no bundle car or track is unlocked; only then is the
				// bundle offer opened, and the regular unlock popup opens in either case.
				bool zero = true;
				for(int i = 0; i < bundleCars.Length; i++)
				{
					if(bundleCars[i].isUnlock)
					{
						zero = false;
					}
				}
				
				for(int i = 0; i < bundleTracks.Length; i++)
				{
					if(bundleTracks[i].isUnlock)
					{
						zero = false;
					}
				}
				
				if(zero)
				{
					general.openBundle();
				}
			}
			
			
			popupPanel.gameObject.SetActive(true);
			popup.StartPopup(transform, tracksItem.name, tracksItem.description, "UNLOCK FOR ", tracksItem.cost,"UNLOCK");
			sprite.sprite2D = tracksItem.preview;
			sprite.transform.localScale = new Vector3(1,1,1);

			popupPanelTa.PlayForward();
			thisTweenAlphaMid.PlayReverse();
		}
	}
	
	public void PopupClosed(bool unlocked) {
		
		
		popupPanelTa.PlayReverse();
		thisTweenAlphaMid.PlayForward();
		
		if(unlocked) {
			tracksItem.SetUnlock();
		}
	}
	
	public void bundleBuy()
	{
		
		popupPanelTa.PlayReverse();
		thisTweenAlphaMid.PlayForward();
		
		for(int i = 0; i < bundleCars.Length; i++)
		{
			bundleCars[i].SetUnlock();
		}
		
		for(int i = 0; i < bundleTracks.Length; i++)
		{
			bundleTracks[i].SetUnlock();
		}
	}
}
