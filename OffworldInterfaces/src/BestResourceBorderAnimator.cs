/*
 * Each frame, sets this renderer's tint alpha to one minus the shipment-path highlight intensity
 * at its position, and destroys its material instance on destroy.
 */
using UnityEngine;

public class BestResourceBorderAnimator : MonoBehaviour {

    void Start()
    {
        
    }

	void OnDestroy() {
		DestroyImmediate(GetComponent<Renderer>().material);
	}

	// Update is called once per frame
    void Update()
    {
        Color color = GetComponent<Renderer>().material.GetColor("_Tint");
        color.a = 1.0f - ShipmentPathRenderer.GetHighlightIntensity(transform.position);
        GetComponent<Renderer>().material.SetColor("_Tint", color);
    }
}
