using UnityEngine;

/// <summary>
/// Scrolls the nearest parent scroll view so this item is centred, 0.1 seconds after start.
/// </summary>
public class ScrollViewCenter_CS : MonoBehaviour
{
	
	void Start()
	{
		Invoke("Center", 0.1f);
	}

	void Center()
	{
		UICenterOnChild centerToChild = NGUITools.FindInParents<UICenterOnChild>(gameObject);

		UIPanel panelToObject = NGUITools.FindInParents<UIPanel>(gameObject);
		
		// A parent UICenterOnChild takes priority and is used only while enabled.
		if (centerToChild != null)
		{
			if (centerToChild.enabled)
			{
				centerToChild.CenterOn(transform);
			}
		}
		else if (panelToObject != null && panelToObject.clipping != UIDrawCall.Clipping.None)
		{
			UIScrollView scrollToObject = panelToObject.GetComponent<UIScrollView>();
			// Negating the item's position inside the panel gives the panel offset that brings the
			// item to the middle.
			Vector3 viewposition = -panelToObject.cachedTransform.InverseTransformPoint(transform.position);
			
			// On an axis the view cannot scroll, the panel keeps its current offset.
			if (!scrollToObject.canMoveHorizontally) viewposition.x = panelToObject.cachedTransform.localPosition.x;
			if (!scrollToObject.canMoveVertically) viewposition.y = panelToObject.cachedTransform.localPosition.y;
			
			SpringPanel.Begin(panelToObject.cachedGameObject, viewposition, 6f);
		}
	}

}
