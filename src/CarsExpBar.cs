using UnityEngine;

/// <summary>
/// Upgrade level bar of a car in the cars list; CarsItem_CS shows it once the car is unlocked.
/// </summary>
public class CarsExpBar : MonoBehaviour {
}
