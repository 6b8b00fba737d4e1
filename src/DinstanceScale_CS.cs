/*
 * When a scale tween ends, reverses it if x exceeded 1.1.
 */
using UnityEngine;

public class DinstanceScale_CS : MonoBehaviour {

	public void TweenEnd(TweenScale aTween)
    {
        if (aTween.value.x > 1.1f)
            aTween.PlayReverse();
            
    }
}
