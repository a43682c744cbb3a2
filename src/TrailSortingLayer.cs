/*
 * Applies the chosen sorting layer and order to the TrailRenderer at Start; setSortingLayerName
 * changes the layer at runtime and keeps the field in step.
 */
using UnityEngine;

public class TrailSortingLayer : MonoBehaviour {

    public string sortingLayer;
    public int order = 1;

	// Use this for initialization
	void Start () {

        GetComponent<TrailRenderer>().sortingLayerName = sortingLayer;
        GetComponent<TrailRenderer>().sortingOrder = order;
		
	}

    public void setSortingLayerName(string pName)
    {
        sortingLayer = pName;
        GetComponent<TrailRenderer>().sortingLayerName = pName;
    }
}
