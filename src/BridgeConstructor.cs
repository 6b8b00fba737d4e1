/*
 * Builds a hinged chain of bridge elements between two end transforms at startup. Start measures
 * one instantiated element's renderer bounds, works out how many copies span the horizontal gap,
 * and places them at even steps. Each copy is hinged to the Rigidbody2D before it, the first one
 * to bridgeStart's. Finally bridgeEnd is hinged to the last element. Joint anchors sit at each
 * element's upper edge, 45% of its width from its centre.
 */
using UnityEngine;

public class BridgeConstructor : MonoBehaviour {

    public GameObject bridgeElement;
    float xOffset;
    float yOffset;
    public int extraElementsNum;
    public Transform bridgeStart;
    public Transform bridgeEnd;

    GameObject[] elements;

    // Use this for initialization
    void Start()
    {
        GameObject element = (GameObject)Instantiate(bridgeElement);
        element.transform.parent = transform;

        float width = element.GetComponent<Renderer>().bounds.size.x;
        // Dividing by localScale turns world-space bounds into the element's local units, which is
        // the space joint anchors use.
        xOffset = width * 0.45f / element.transform.localScale.x;
        yOffset = element.GetComponent<Renderer>().bounds.size.y * 0.5f / element.transform.localScale.y;

        float totalDist = Mathf.Abs(bridgeEnd.position.x - bridgeStart.position.x);

        // For example, totalDist 10 and width 1 give (int)10.5 = 10, plus extraElementsNum 2 makes
        // 12 segments, so widthOffset is 10/12, about 0.83.
        int segmentsNum = (int)(totalDist / width * 1.05f) + extraElementsNum;
        float widthOffset = totalDist / segmentsNum;

        elements = new GameObject[segmentsNum];


        element.transform.localPosition = new Vector3(widthOffset, 0, 0);
        element.AddComponent<HingeJoint2D>();
        element.GetComponent<HingeJoint2D>().connectedBody = bridgeStart.GetComponent<Rigidbody2D>();
        element.GetComponent<HingeJoint2D>().anchor = new Vector2(-xOffset, yOffset);
        element.GetComponent<HingeJoint2D>().autoConfigureConnectedAnchor = false;
        element.GetComponent<HingeJoint2D>().connectedAnchor = new Vector2(0, 0);



        elements[0] = element;

        for (int i = 1; i < elements.Length; i++)
        {
            element = (GameObject)Instantiate(bridgeElement);
            element.transform.parent = transform;
            // Element i sits at (i+1)*widthOffset in this object's local space, continuing on from
            // element 0 at widthOffset.
            float posXOffset = widthOffset * (i + 1);

            element.transform.localPosition = new Vector3(posXOffset, 0, 0);
            element.AddComponent<HingeJoint2D>();
            element.GetComponent<HingeJoint2D>().connectedBody = elements[i - 1].GetComponent<Rigidbody2D>();
            element.GetComponent<HingeJoint2D>().anchor = new Vector2(-xOffset, yOffset);
            element.GetComponent<HingeJoint2D>().autoConfigureConnectedAnchor = false;
            elements[i] = element;
        }

        bridgeEnd.gameObject.AddComponent<HingeJoint2D>();
        bridgeEnd.gameObject.GetComponent<HingeJoint2D>().connectedBody = elements[elements.Length - 1].GetComponent<Rigidbody2D>();
        bridgeEnd.gameObject.GetComponent<HingeJoint2D>().anchor = new Vector2(0, 0);
        bridgeEnd.gameObject.GetComponent<HingeJoint2D>().autoConfigureConnectedAnchor = false;
        // The end joint attaches at its own origin to the last element's upper right point,
        // mirroring the left-side anchor of every element.
        bridgeEnd.gameObject.GetComponent<HingeJoint2D>().connectedAnchor = new Vector2(xOffset, yOffset);
    }
	
	// Update is called once per frame
	void Update () {
        
	}
}
