/*
 * Runs the coin store panel. StartStore records the object that opened it and shows the current
 * coin total. Purchase, profit and bundle clicks pass a product id to InAppManager_CS.Instance,
 * and PurchaseEnd or ProfitEnd take the result. Rewarded videos go through UnityAds_CS, which
 * calls videoCallBack or videoCallBackTastino; a finished video adds coins, updates the label and
 * schedules five coin sprites that iTween flies to a target. While purchase coins are animating,
 * animationCoins blocks new purchase requests.
 */
using UnityEngine;

public class StorePopup_CS : MonoBehaviour {
	/// <summary>
	/// Set by StartStore and used by CancelClicked to send StoreClosed, so StartStore has to run
	/// before the store can be closed.
	/// </summary>
	private Transform caller;
	
	public GeneralControl_CS general;
	
	public UILabel titleLabel;
	public MoreCoinsItem_CS[] moreCoinsItem;
	
	/// <summary>
	/// Coin value of the last PurchaseClicked request; only used in the analytics screen name that
	/// PurchaseEnd logs.
	/// </summary>
	private int askedValue;
	/// <summary>
	/// Coin total shown in titleLabel. StartStore loads it from general, PurchaseEnd reloads it
	/// from the stored "Coins" value, and the video callbacks add their reward to it.
	/// </summary>
	private int coins;
	/// <summary>
	/// Set to true by a successful PurchaseEnd and passed to the caller on cancel; nothing in this
	/// class sets it back to false.
	/// </summary>
	private bool bought;
	private bool refreshed;
	
	public UIButton videoButton; 
	
	public GameObject coinSpawn;
	public Transform[] coinSpawnsBuy;
	public GameObject coinPrefab;
	public UI2DSprite coinTarget;
	public UI2DSprite coinTargetTastino;
	public GameObject uiCamera;
	
	/// <summary>
	/// Index into coinSpawnsBuy that PurchaseClicked sets and spawnCoinBuy reads, so it must be
	/// within that array's bounds.
	/// </summary>
	private int index;
	
	/// <summary>
	/// True from a successful PurchaseEnd until resetAnimationCoins runs 0.8 s later; the purchase,
	/// profit and bundle handlers do nothing while it is set.
	/// </summary>
	private bool animationCoins;
	
	public UIButton videoButtonStore;
	public Sprite videoOff;
	public Sprite videoOn;
	
	public ProfitButton profButton;
	
	// Use this for initialization
	void Start () {	
		animationCoins = false;
		refreshed = false;
		
		videoCheck();
	}

	public void videoCheck()
	{
		// When no ad is ready, shows the off sprite, disables the button and schedules itself
		// again in 5 seconds. Polling continues until an ad is ready, and then it stops
		// rescheduling.
		if(!FindObjectOfType<UnityAds_CS>().isReady())
		{
			videoButtonStore.normalSprite2D = videoOff;
			videoButtonStore.enabled = false;
			
			Invoke("videoCheck",5.0f);
		}
		else
		{
			videoButtonStore.normalSprite2D = videoOn;
			videoButtonStore.enabled = true;
		}
	}

	void Update () {
		// StartStore clears refreshed, so the next frame deactivates and reactivates the object
		// once, and Unity runs OnDisable and OnEnable on its components.
		if(!refreshed)
		{
			this.gameObject.SetActive(false);
			this.gameObject.SetActive(true);
			refreshed = true;
		}
	}
	
	public void StartStore(Transform theCaller) {
		refreshed = false;
		caller = theCaller;
		coins = general.GetCoins();
		// N0 adds group separators and no decimals, e.g. 12345 becomes "12,345" under an English
		// culture.
		titleLabel.text = "" + string.Format("{0:N0}", coins);
	}

	public void VideoClicked() {
	}
	
	public void FacebookClicked() {
	}
	
	public void TwitterClicked() {
	}
	
	/// <summary>
	/// Ignored until the in-app manager is initialized or while coins are animating; value and idx
	/// are kept for PurchaseEnd and spawnCoinBuy.
	/// </summary>
	public void PurchaseClicked(int value, string id, int idx) {
		if(InAppManager_CS.Instance.IsInitialized()) {
			if(!animationCoins)
			{
				this.askedValue = value;
				InAppManager_CS.Instance.BuyProductID(id);
				index = idx;
			}
		}
	}
	
	public void ProfitClicked(string id) {
		if(InAppManager_CS.Instance.IsInitialized()) {
			if(!animationCoins)
			{
				InAppManager_CS.Instance.BuyProductID(id);
			}
		}
	}

	public void bundleClicked(string id) {
		if(InAppManager_CS.Instance.IsInitialized()) {
			if(!animationCoins)
			{
				InAppManager_CS.Instance.BuyProductID(id);
			}
		}
	}

	public void startVideo()
	{
		FindObjectOfType<UnityAds_CS>().PlayVideo(this);
	}

	public void videoCallBack(bool b)
	{
		if(b)
		{
			// The reward is 10000 × (1 + 0.1 × VideoProfitMultiplier), truncated to int; a
			// multiplier of 3 gives 13000. It is added to the stored "Coins" value, not to the
			// local field.
			general.SetCoins(DataInterface_CS.GetInt("Coins") + (int)(10000*(1.0+(0.1*DataInterface_CS.GetInt("VideoProfitMultiplier")))));
			general.VideoClosed();
			
			coins += (int)(10000.0*(1.0+(0.1*DataInterface_CS.GetInt("VideoProfitMultiplier"))));
			titleLabel.text = "" + string.Format("{0:N0}", coins);
			
			// Five coins leave 0.2 s apart, spanning 0.8 s.
			Invoke("spawnCoin",0.0f);
			Invoke("spawnCoin",0.2f);
			Invoke("spawnCoin",0.4f);
			Invoke("spawnCoin",0.6f);
			Invoke("spawnCoin",0.8f);

			
			videoCheck();

			DataInterface_CS.SetBool("blockAdsTemp",true);
			
			general.removeBanner();
		}
	}

	public void spawnCoin()
	{
		GameObject coin = NGUITools.AddChild(uiCamera, coinPrefab);
		coin.transform.position = coinSpawn.transform.position;
		coin.transform.localScale = new Vector2(35,35);
		iTween.MoveTo(coin, iTween.Hash("x", coinTarget.transform.position.x, "y", coinTarget.transform.position.y,
			"easeType", iTween.EaseType.easeInQuart, "loopType", iTween.LoopType.none, 
			"time", 1.2f, "islocal",false));
		SFXManager.Instance.coin();
	}

	public void startVideoTastino()
	{
		FindObjectOfType<UnityAds_CS>().PlayVideoTastino(this);
	}
	
	public void videoCallBackTastino(bool b)
	{
		if(b)
		{
			// Unlike videoCallBack, this first tells general the store closed and animates larger
			// coins from videoButton toward coinTargetTastino.
			general.StoreClosed(true);
			general.SetCoins(DataInterface_CS.GetInt("Coins") + (int)(10000*(1.0+(0.1*DataInterface_CS.GetInt("VideoProfitMultiplier")))));
			general.VideoClosed();
			
			coins += (int)(10000.0*(1.0+(0.1*DataInterface_CS.GetInt("VideoProfitMultiplier"))));
			titleLabel.text = "" + string.Format("{0:N0}", coins);

			Invoke("spawnCoinTastino",0.0f);
			Invoke("spawnCoinTastino",0.2f);
			Invoke("spawnCoinTastino",0.4f);
			Invoke("spawnCoinTastino",0.6f);
			Invoke("spawnCoinTastino",0.8f);


			videoCheck();
			
			DataInterface_CS.SetBool("blockAdsTemp",true);
			
			general.removeBanner();
		}
	}
	
	public void spawnCoinTastino()
	{
		GameObject coin = NGUITools.AddChild(uiCamera, coinPrefab);
		coin.transform.position = videoButton.transform.position;
		coin.transform.localScale = new Vector2(60,60);
		iTween.MoveTo(coin, iTween.Hash("x", coinTargetTastino.transform.position.x, "y", coinTargetTastino.transform.position.y,
			"easeType", iTween.EaseType.easeInQuart, "loopType", iTween.LoopType.none, 
			"time", 1.2f, "islocal",false));
		SFXManager.Instance.coin();
	}

	public void PurchaseEnd(bool result) {
		if(result) {
			// Reloads the total from the stored "Coins" value instead of adding askedValue to the
			// local field.
			coins = DataInterface_CS.GetInt("Coins");
			titleLabel.text = "" + string.Format("{0:N0}", coins);
			
			bought = true;
			SFXManager.Instance.kaChing();
			
			GoogleAnalytics_CS.Instance.LogScreen("In-App_complete_for_" + this.askedValue);
			general.removeBanner();
			
			DataInterface_CS.SetBool("blockAds",true);
		
			animationCoins = true;
		
			Invoke("spawnCoinBuy",0.0f);
			Invoke("spawnCoinBuy",0.2f);
			Invoke("spawnCoinBuy",0.4f);
			Invoke("spawnCoinBuy",0.6f);
			Invoke("spawnCoinBuy",0.8f);
			// Clears animationCoins at the same moment the last coin spawns, while that coin is
			// still flying.
			Invoke("resetAnimationCoins",0.8f);
		}
	}
	
	public void ProfitEnd(bool result) {
		if(result) {
			// Each VideoRewardSetter and profButton refresh so that the values they show follow
			// the new VideoProfitMultiplier, which is also logged.
			if(FindObjectsOfType<VideoRewardSetter>() != null)
			{
				VideoRewardSetter[] vids = FindObjectsOfType<VideoRewardSetter>();
				
				foreach(VideoRewardSetter vid in vids)
				{
					vid.updateValue();
				}
			}
			
			profButton.updateValues();
			
			GoogleAnalytics_CS.Instance.LogScreen ("In-App_complete_for_extra_profit_number_" + DataInterface_CS.GetInt("VideoProfitMultiplier"));
			SFXManager.Instance.kaChing();
			
			DataInterface_CS.SetBool("blockAds",true);
		}
	}

	public void spawnCoinBuy()
	{
		GameObject coin = NGUITools.AddChild(uiCamera, coinPrefab);
		// Starts from the spawn point chosen by the purchased item's idx; unlike spawnCoin it
		// plays no coin sound, because PurchaseEnd plays kaChing once.
		coin.transform.position = coinSpawnsBuy[index].position;
		coin.transform.localScale = new Vector2(35,35);
		iTween.MoveTo(coin, iTween.Hash("x", coinTarget.transform.position.x, "y", coinTarget.transform.position.y,
			"easeType", iTween.EaseType.easeInQuart, "loopType", iTween.LoopType.none, 
			"time", 1.2f, "islocal",false));
	}
	
	public void resetAnimationCoins()
	{
		animationCoins = false;
	}
	
	public void CancelClicked() {
		// When TracksPopup_CS opened the store, its StoreClosed fades the store out and re-runs
		// UpdatePopup with the new coin total.
		caller.SendMessage("StoreClosed",bought);
		
	}
	
	public void restoreClicked()
	{
		InAppManager_CS.Instance.RestorePurchases();
	}

}
