/*
 * One entry in a horizontal NGUI scroll list of tracks. Start reads the unlock flag stored as
 * "Track_" plus trackNum and shows either the cost and unlock button or the best-score labels.
 * Update shrinks the item as its x moves away from the scroll view's offset and reports it to
 * TracksControl_CS once it comes within distForSelected. Clicks reach Next only for a selected
 * item that is not comingSoon.
 */
using UnityEngine;

public class TracksItem_CS : MonoBehaviour {
	
	private UIScrollView scrollView;
	
	private float itemsSetp = 300;
	
	private float distForSelected = 5;
	private bool itemSelected = false;
	
	public TracksControl_CS tracksControl;
	
	public GameObject unlockLabel;
	public UILabel costLabel;
	
	public GameObject bottone;
	
	public UILabel bestLabel;
	public UILabel newLabel;
	
	public UILabel rewardLabel;
	
	public int trackNum;
	
	public string name;
	public int cost;
	public string description;
	public bool isUnlock = false;
	
	public bool isBundle = false;
	
	public bool comingSoon = false;
	
	public bool discount = false;
	public UILabel discountLabel;
	
	public Sprite preview;
	
	// Use this for initialization
	void Start () {
	
		scrollView = NGUITools.FindInParents<UIScrollView>(transform);
		
		if(!comingSoon)
		{
			if(!isUnlock) {
				// A true isUnlock set in the inspector is kept; otherwise the stored flag decides.
				isUnlock = DataInterface_CS.GetBool("Track_" + trackNum);
			}
			
			if(!isUnlock) {
				unlockLabel.gameObject.SetActive(true);
				if(discount)
				{
					discountLabel.gameObject.SetActive(true);
				}
				costLabel.text = "" + cost;
				newLabel.gameObject.SetActive(false);
				bestLabel.gameObject.SetActive(false);
				rewardLabel.gameObject.SetActive(false);
				
			}
			else {
				bottone.gameObject.SetActive(false);
				
				SetLabels();
			}
		}
		
	}
	
	public void SetUnlock() {
		isUnlock = true;
		GoogleAnalytics_CS.Instance.LogScreen("unlockedTrack_" + name);
		DataInterface_CS.SetBool("Track_" + trackNum, true);
		
		// This counter also counts track unlocks; from the third unlock on, openRate is called on
		// every unlock until "rated" is stored as true.
		int nCar = DataInterface_CS.GetInt("carUnlocksTot") + 1;
		DataInterface_CS.SetInt("carUnlocksTot",nCar);

		if(nCar>=3 && !DataInterface_CS.GetBool("rated"))
		{
			FindObjectOfType<GeneralControl_CS>().openRate();
		}

		unlockLabel.gameObject.SetActive(false);
		if(discountLabel != null)
		{
				discountLabel.gameObject.SetActive(false);
		}
		
		SetLabels();
	}
	
	public void SetLock() {
		isUnlock = false;
		
	}
	
	public void SetLabels() {
		
		int temp = DataInterface_CS.GetInt("Track_" + trackNum + "_Best_Score");
		
		// A best of zero or below shows NEW and the first reward at 300 metres.
		if(temp <= 0) {
			newLabel.gameObject.SetActive(true);
			bestLabel.gameObject.SetActive(true);
			bestLabel.text = "BEST: " + temp + " m";
			rewardLabel.gameObject.SetActive(true);
			rewardLabel.text = "Next reward at " + 300 + " meters";
		}
		else {
			newLabel.gameObject.SetActive(false);
			bestLabel.gameObject.SetActive(true);
			bestLabel.text = "BEST: " + temp;
			rewardLabel.gameObject.SetActive(true);
			// The next multiple of 300 above best, using integer division: best 450 gives 450/300
			// = 1, so 600; best 600 gives 900.
			rewardLabel.text = "Next reward at " + ((temp/300 + 1)*300) + " meters";
		}
	}
	
	void Update () {
		
		
		
		
		// With scroll x -600 and item x 650, the distance is 50, colorProp 0.05 and the scale
		// 0.95; a distance of 500 or more clamps the scale to 0.5.
		float distance = Mathf.Abs(Mathf.Abs(scrollView.transform.localPosition.x) - Mathf.Abs(transform.localPosition.x));
		
		
		float colorProp =  0.001f * distance;
		if(colorProp > 0.5f)
		{
			colorProp = 0.5f;
		}
		if(colorProp < 0.0f)
		{
			colorProp = 0.0f;
		}
			
		float colorX = 1.0f - colorProp;
			
		transform.localScale = new Vector3(colorX,colorX,1.0f);
		
		
		// itemSelected makes the report happen once per arrival instead of every frame.
		if(distance <= distForSelected && itemSelected == false) {
			itemSelected = true;
			tracksControl.SetTrackVisible(this);
		}
		else if(distance > distForSelected && itemSelected == true) {
			itemSelected = false;
		}
	}
	
	void OnClick() {
		if(!comingSoon)
		{
			if(itemSelected)
			{
				tracksControl.Next();
			}
		}
	}
	
	public void setSelected()
	{
		// Reports this item without the distance check and without setting itemSelected.
		tracksControl.SetTrackVisible(this);
	}
}
