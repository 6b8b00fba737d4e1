using UnityEngine;

/// <summary>
/// A coin pack in the store; index picks the spawn point of the flying coins.
/// </summary>
public class MoreCoinsItem_CS : MonoBehaviour {

	public int value;
	public string productId;
	public int index;
	public StorePopup_CS storePopup;

	public void OnClick() {
		storePopup.PurchaseClicked(value, productId, index);
	}
}
