/*
 * Shows a promo button whose target link and image are downloaded at runtime. Start hides the
 * button and runs LoadGame, which downloads a text file holding a link. Only if that link is an
 * absolute http or https address does LoadSprite download the matching image, set it on the sprite
 * and on all three button states, and show the button. Each click opens the stored link and starts
 * the same chain for the next game number.
 */
using UnityEngine;
using System;
using System.Collections;

public class MoreGameButton_CS : MonoBehaviour
{
	private string url;
	public string urlPrefix = "http://www.moregames.example/moregames/";
	public UI2DSprite theSprite;
	public UIButton button;
	/// <summary>
	/// Numbers both downloads; with 1 the requests end in "android/game_1.txt" and
	/// "android/game_1.png".
	/// </summary>
	private int gameNum = 1;
	private string link;

	// Use this for initialization
	void Start ()
	{
		button.gameObject.SetActive(false);
		StartCoroutine(LoadGame());	
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
	
	IEnumerator LoadGame() 
	{
		url = urlPrefix;
		url += "android/";
		url += "game_" + gameNum + ".txt";
		
		WWW www = new WWW(url);
		yield return www;
		
		if (www.error == null)
		{
			string fetchedLink = www.text.Trim();
			Uri linkUri;
			// A link that does not parse or uses another scheme stops the chain here, so the
			// button stays hidden.
			if (Uri.TryCreate(fetchedLink, UriKind.Absolute, out linkUri)
				&& (linkUri.Scheme == Uri.UriSchemeHttp || linkUri.Scheme == Uri.UriSchemeHttps))
			{
				link = fetchedLink;
				StartCoroutine(LoadSprite());
			}
		}
	}
	
	IEnumerator LoadSprite() 
	{
		url = urlPrefix;
		url += "android/";
		url += "game_" + gameNum + ".png";
		
		WWW www = new WWW(url);
		yield return www;
		
		if (www.error == null)
		{
			// The sprite covers the whole downloaded texture, with its pivot at the centre.
			Sprite aSprite = Sprite.Create(www.texture, new Rect(0, 0, www.texture.width, www.texture.height), new Vector2(0.5f, 0.5f));
			theSprite.sprite2D = aSprite;
			button.hoverSprite2D = aSprite;
			button.normalSprite2D = aSprite;
			button.pressedSprite2D = aSprite;
			button.gameObject.SetActive(true);
		}
	}
	
	public void OnClick()
	{
		gameNum++;
		// The link is read before LoadGame starts, so the page opened belongs to the game that was
		// shown.
		string aURL= "" + link;

		button.gameObject.SetActive(false);
		StartCoroutine(LoadGame());	

		Application.OpenURL(aURL);
	}
}
