/*
 * Shows the end-of-run results and animates the bonus coins being counted into the displayed
 * total. SetLabels fills the labels, credits the airtime, flip and finish bonuses to
 * GameControl_CS at once, and starts the count 2.5 seconds later. FixedUpdate then drains one
 * bonus bucket at a time into the shown total. finished() must run before SetLabels for the finish
 * reward to be included, and addVideoCoins adds one more bucket that starts counting immediately.
 */
using UnityEngine;

public class ExplodedPopup_CS : MonoBehaviour {

	public UILabel dinstanceLabel;
	public UILabel coinsLabel;
	public UILabel airTimeLabel;
	public UILabel frontFlipsLabel;
	public UILabel backFlipLabel;

	public UILabel airTimeLabelCoins;
	public UILabel frontFlipsLabelCoins;
	public UILabel backFlipLabelCoins;
	public UILabel finishLineCoins;

	/// <summary>
	/// Gates FixedUpdate's counting, and makes SetLabels ignore calls once it is true.
	/// </summary>
	private bool startCounter = false;
	/// <summary>
	/// Bonus amounts still waiting to be counted into totCoins. FixedUpdate drains them in the
	/// order air, front flips, back flips, finish, video, and only touches the first non-empty one
	/// each tick.
	/// </summary>
	private float totCoins;
	private float aircoins;
	private float ffcoins;
	private float bfcoins;
	private float finishCoins;
	private float videoCoins;

	public int finishReward;

	/// <summary>
	/// Each bucket's starting size, so every step removes the same share of it and each bucket
	/// takes about the same time whatever its size.
	/// </summary>
	private float airPerUpdate;
	private float ffPerUpdate;
	private float bfPerUpdate;
	private float finishPerUpdate;
	private float videoPerUpdate;

	/// <summary>
	/// Each flag lets the counter sound start once, on the first tick its bucket is drained.
	/// </summary>
	private bool airCSound=true;
	private bool ffCSound=true;
	private bool bfCSound=true;
	private bool finishCSound=true;
	private bool videoCSound=true;

	// Use this for initialization
	void Start () {
	
	}
	
	void FixedUpdate () {
		if (startCounter) {
			if(aircoins>0){
				if(airCSound){
					airCSound=false;
					SFXManager.Instance.coinCounter();
				}
				// This moves half the starting amount per second of fixed time: with 600 air coins
				// and a 0.02 s step it moves 6 coins a tick and empties the bucket in 100 ticks,
				// about two seconds.
				float stepCoins = airPerUpdate * Time.fixedDeltaTime * 0.5f;
				// The last partial step takes the exact remainder, so the total never overshoots.
				if(aircoins>stepCoins){
					totCoins+=stepCoins;
					aircoins-=stepCoins;
				}else{
					totCoins+=aircoins;
					aircoins=0;
				}
				coinsLabel.text=""+string.Format("{0:N0}",(int)totCoins);
				airTimeLabelCoins.text="+"+string.Format("{0:N0}",(int)aircoins);
			}else if(ffcoins>0){
				if(ffCSound){
					ffCSound=false;
					SFXManager.Instance.coinCounter();
				}
				float stepCoins = ffPerUpdate * Time.fixedDeltaTime * 0.5f;
				if(ffcoins>stepCoins){
					totCoins+=stepCoins;
					ffcoins-=stepCoins;
				}else{
					totCoins+=ffcoins;
					ffcoins=0;
				}
				coinsLabel.text=""+string.Format("{0:N0}",(int)totCoins);
				frontFlipsLabelCoins.text="+"+string.Format("{0:N0}",(int)ffcoins);
			}else if(bfcoins>0){
				if(bfCSound){
					bfCSound=false;
					SFXManager.Instance.coinCounter();
				}
				float stepCoins = bfPerUpdate * Time.fixedDeltaTime * 0.5f;
				if(bfcoins>stepCoins){
					totCoins+=stepCoins;
					bfcoins-=stepCoins;
				}else{
					totCoins+=bfcoins;
					bfcoins=0;
				}
				coinsLabel.text=""+string.Format("{0:N0}",(int)totCoins);
				backFlipLabelCoins.text="+"+string.Format("{0:N0}",(int)bfcoins);
			}else if(finishCoins>0){
				if(finishCSound){
					finishCSound=false;
					SFXManager.Instance.coinCounter();
				}
				float stepCoins = finishPerUpdate * Time.fixedDeltaTime * 0.5f;
				if(finishCoins>stepCoins){
					totCoins+=stepCoins;
					finishCoins-=stepCoins;
				}else{
					totCoins+=finishCoins;
					finishCoins=0;
				}
				coinsLabel.text=""+string.Format("{0:N0}",(int)totCoins);
				finishLineCoins.text=""+string.Format("{0:N0}",(int)finishCoins);
			}else if(videoCoins>0){
				if(videoCSound){
					videoCSound=false;
					SFXManager.Instance.coinCounter();
				}
				float stepCoins = videoPerUpdate * Time.fixedDeltaTime * 0.5f;
				if(videoCoins>stepCoins){
					totCoins+=stepCoins;
					videoCoins-=stepCoins;
				}else{
					totCoins+=videoCoins;
					videoCoins=0;
				}
				coinsLabel.text=""+string.Format("{0:N0}",(int)totCoins);
			}
		}
	}

	public void SetLabels(int dinstance,int coins,int airtime,int frontflips,int backflips,int airtimeCoins,int frontflipsCoins, int backflipsCoins){
		if (!startCounter) {
			dinstanceLabel.text="" + string.Format("{0:N0}",dinstance) + " Meters";
			coinsLabel.text="" + string.Format("{0:N0}",coins);

			airTimeLabel.text="" + string.Format("{0:N0}",airtime) + " Airtime";
			frontFlipsLabel.text="" + string.Format("{0:N0}",frontflips) + " Front flips";
			backFlipLabel.text="" + string.Format("{0:N0}",backflips) + " Back flips";
			
			airTimeLabelCoins.text="+"+string.Format("{0:N0}",airtimeCoins);
			frontFlipsLabelCoins.text="+"+string.Format("{0:N0}",frontflipsCoins);
			backFlipLabelCoins.text="+"+string.Format("{0:N0}",backflipsCoins);
			finishLineCoins.text="+"+string.Format("{0:N0}",finishCoins);

			totCoins=coins;
			aircoins=airtimeCoins;
			ffcoins=frontflipsCoins;
			bfcoins=backflipsCoins;

			airPerUpdate=airtimeCoins;
			ffPerUpdate=frontflipsCoins;
			bfPerUpdate=backflipsCoins;
			finishPerUpdate=finishCoins;

			// The bonuses reach the stored balance here, before any counting; the count-up only
			// changes what the labels show.
			GameControl_CS gc = FindObjectOfType<GameControl_CS>();
			gc.AddCoins (airtimeCoins);
			gc.AddCoins(frontflipsCoins);
			gc.AddCoins(backflipsCoins);
			gc.AddCoins ((int)finishCoins);

			Invoke("StartCounter",2.5f);
		}
	}

	private void StartCounter(){
		startCounter = true;
	}

	public void finished(){
		finishCoins=finishReward;
	}

	/// <summary>
	/// Sets counting going at once, so the video bucket is drained even after the other buckets
	/// have already emptied.
	/// </summary>
	public void addVideoCoins(float video){
		videoCoins = video;
		videoPerUpdate=videoCoins;
		startCounter = true;
	}
}
