/* Lava_CS.cs
 * 
 * Use     : Can be placed in scene, will be automatically invoked.
 * 
 * Created : 10/23/18
 */
using UnityEngine;

/// <summary>
/// Placeholder component; Update does nothing and elapsedTime is reset in Start but never read.
/// </summary>
public class Lava_CS : MonoBehaviour
{

    private float elapsedTime;

    // Use this for initialization
    private void Start()
    {
        elapsedTime = 0;
    }

    // Update is called once per frame
    private void Update()
    {

    }
}
