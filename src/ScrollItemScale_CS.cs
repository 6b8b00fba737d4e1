using UnityEngine;

/// <summary>
/// Empty component with no fields or methods.
/// </summary>
public class ScrollItemScale_CS : MonoBehaviour {
}
