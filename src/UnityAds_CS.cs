/*
 * Wraps the Unity Ads Advertisement API for three rewarded-video paths. Each Play method stores
 * its target only while the field is still null, shows an ad with a null placement id only when
 * ads are supported, ready and not already showing, and routes the result to its own callback. A
 * Finished result logs an analytics screen and reports true; any other result reports false.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class UnityAds_CS : MonoBehaviour {

	StorePopup_CS popup;
	GameControl_CS control;
	
	// Use this for initialization
	void Start () {
	
	}
	
	public bool VideoAvailable()
	{
		if(Advertisement.isSupported && Advertisement.IsReady())
		{
			return true;
		}
		else
		{
			return false;
		}
	}

	public void PlayVideo(StorePopup_CS popupz)
	{
		// Later calls with a different popup are ignored; callbacks go to the first popup stored.
		if(popup == null)
		{
			popup = popupz;
		}

		if(Advertisement.isSupported && Advertisement.IsReady() && !Advertisement.isShowing)
		{	
			ShowOptions options = new ShowOptions();
			options.resultCallback = OnVideoCallBack;
			Advertisement.Show(null,options);
		}
	}
	
	
	public void OnVideoCallBack(ShowResult result)
	{
		if(result == ShowResult.Finished)
		{
			GoogleAnalytics_CS.Instance.LogScreen ("videoStore");

			popup.videoCallBack(true);
		}
		else
		{
			popup.videoCallBack(false);
		}
	}
	
	public void PlayVideoTastino(StorePopup_CS popupz)
	{
		if(popup == null)
		{
			popup = popupz;
		}
		
		if(Advertisement.isSupported && Advertisement.IsReady() && !Advertisement.isShowing)
		{	
			ShowOptions options = new ShowOptions();
			options.resultCallback = OnVideoCallBackTastino;
			Advertisement.Show(null,options);
		}
	}
	
	
	public void OnVideoCallBackTastino(ShowResult result)
	{
		if(result == ShowResult.Finished)
		{
			GoogleAnalytics_CS.Instance.LogScreen ("videoMenuTracks");
			
			popup.videoCallBackTastino(true);
		}
		else
		{
			popup.videoCallBackTastino(false);
		}
	}
	
	public void PlayVideoTrackPercentage(GameControl_CS controlz)
	{
		if(control == null)
		{
			control = controlz;
		}

		if(Advertisement.isSupported && Advertisement.IsReady() && !Advertisement.isShowing)
		{	
			ShowOptions options = new ShowOptions();
			options.resultCallback = OnVideoCallBackTrackPercentage;
			Advertisement.Show(null,options);
		}
	}
	
	
	public void OnVideoCallBackTrackPercentage(ShowResult result)
	{
		if(result == ShowResult.Finished)
		{
			GoogleAnalytics_CS.Instance.LogScreen ("videoGameOver");

			control.callBackVideoPercentage(true);
		}
		else
		{
			control.callBackVideoPercentage(false);
		}
	}

	public bool isReady()
	{
		// Checks only IsReady, while VideoAvailable also requires isSupported.
		return(Advertisement.IsReady());
	}
}
