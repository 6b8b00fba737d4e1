using UnityEngine;

/// <summary>
/// A car in the scroll list. It scales by its distance from the centre and becomes the current car
/// when it sits within 5 units of the centre.
/// </summary>
public class CarsItem_CS : MonoBehaviour
{
	private UIScrollView scrollView;
	//Machina selezionata
	private bool itemSelected;
	// Unlock label (se la machina è bloccata o no)
	public GameObject unlockLabel;
	//Costo se la machina è bloccata
	public UILabel costLabel;
	//Bottone carica se la machina è sbloccata
	public GameObject bottone;
	//Riferimento al controllo del posizionamente delle machine
	public CarsControl_CS carsControl;
	//Il numero della macchina
	public int carNum;
	//Costo per lo sblocco
	public int costToUnlock;
	//Nome della macchina
	public string name;
	//Descrizione
	public string description;
	//Machina sbloccata
	public bool isUnlock;
	//Bundle
	public bool isBundle;
	//Slider del livello di Upgrade
	public CarsExpBar levelslider;
	//Preview immagine
	public Sprite preview;
	//Nuova !
	public GameObject newLabel;
	//Sconto sul costo per la machina
	public bool discount;
	//Label prezzo scontato
	public UILabel discountLabel;
	//Costi normale per sblocco
	public int[] prices;

	private float itemsSetp = 300f;
	private float distForSelected = 5f;

	// Use this for initialization
	void  Start ()
	{
		
		scrollView = NGUITools.FindInParents<UIScrollView>(transform);
		
		if(!isUnlock) {
			// A car unlocked in the inspector skips the saved check. Saved unlocks use the key
			// "Car_" plus the car number.
			isUnlock = DataInterface_CS.GetBool("Car_" + carNum);
			
			if(!isUnlock) {
				unlockLabel.gameObject.SetActive(true);

				if(discount) {
					discountLabel.gameObject.SetActive(true);
				}
				
				costLabel.text = "" + (costToUnlock);
			}
			else {
				bottone.gameObject.SetActive(false);
				
				if(!DataInterface_CS.GetBool(carNum + "played")) {
					newLabel.SetActive(true);
				}
			}
		}
	}

	public void SetUnlock ()
	{
		isUnlock = true;
		GoogleAnalytics_CS.Instance.LogScreen("unlockCar_"+name);
		DataInterface_CS.SetBool("Car_" + carNum,true);

		// The rating prompt opens from the third unlock on, until the player has rated.
		int unlocksTot = DataInterface_CS.GetInt("carUnlocksTot") + 1;
		DataInterface_CS.SetInt("carUnlocksTot",unlocksTot);
		if(unlocksTot>=3 && !DataInterface_CS.GetBool("rated")){
			FindObjectOfType<GeneralControl_CS>().openRate();
		}

		unlockLabel.gameObject.SetActive(false);
		
		if(null != discountLabel) {
			discountLabel.gameObject.SetActive(false);
		}

		levelslider.gameObject.SetActive(true);
	}

	// Update is called once per frame
	void  Update ()
	{
		
		//Calcolo distanza della machina
		float distFromMachine = Mathf.Abs( Mathf.Abs(scrollView.transform.localPosition.x) - Mathf.Abs(transform.localPosition.x) );
		
		// Scale falls by 0.001 per unit of distance, down to at least 0.5; at 200 units it is 0.8.
		float scaleFact = 0.001f * distFromMachine;
		
		if(scaleFact > 0.5f) {
			scaleFact = 0.5f;
		}
		
		if(scaleFact < 0) {
			scaleFact = 0;
		}
		
		float scaleVal = 1 - scaleFact;

		transform.localScale = new Vector3(scaleVal, scaleVal , 1);

		//Segnalo le machine visibili
		if(distFromMachine <= distForSelected && !itemSelected)
		{
			//Carico solo le macchine comprate
			itemSelected = true;
			carsControl.SetCarVisible(this);
		}
		else if (distFromMachine > distForSelected && itemSelected) {
			//Descarico le macchine non visibili
			itemSelected = false;
		}
	}
	public void setSelected(){
		carsControl.SetCarVisible(this);
	}
	/// <summary>
	/// A tap only works on the current, centred car.
	/// </summary>
	void OnClick ()
	{
		if(itemSelected) {
			carsControl.Next();
		}
	}
}
