using UnityEngine;

/// <summary>
/// Marks the object that the floating "+N" time labels of TimerAdd_CS are parented to.
/// </summary>
public class FlashLabel : MonoBehaviour {
}
