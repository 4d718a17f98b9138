/*
 * Spins, scales and tints an object over a repeating cycle of length lifetime, and destroys it
 * after one lifetime unless looping is set.
 */
using UnityEngine;

public class SimpleAnimation : MonoBehaviour 
{
	public float lifetime = 5.0f;
	public Vector3 rotationRate = Vector3.zero;
	public AnimationCurve scaleOverLife = new AnimationCurve(new [] { new Keyframe(0, 1), new Keyframe(1, 1)});
	public Gradient colorOverLife = new Gradient();
	public float phaseOffset;
	public bool looping;
	public bool useUnscaledTime;

    private float currentTime;
    private Vector3 startScale;

	// Use this for initialization
	void Start () 
    {
        startScale = transform.localScale;
        Apply(0.0f);
	}
	
	// Update is called once per frame
	void Update () 
    {
        Apply(useUnscaledTime ? Time.unscaledDeltaTime : Time.deltaTime);
	}

    private void Apply(float dt)
    {
        currentTime += dt;
        // Cycle position wraps into 0..1, with lifetime kept above zero: lifetime 2, phaseOffset
        // 0.5 and currentTime 3 give 3.5 / 2 = 1.75, so frac is 0.75.
        var frac = MathUtilities.Frac((currentTime + phaseOffset) / Mathf.Max(lifetime, 0.00001f));

        transform.localRotation = Quaternion.Euler(transform.localRotation.eulerAngles + rotationRate * dt);
        transform.localScale = startScale * scaleOverLife.Evaluate(frac);

        var renderers = GetComponentsInChildren<Renderer>(false);
        foreach (var r in renderers)
        {
			r.material.color = colorOverLife.Evaluate(frac);
        }

        // The phase offset does not delay destruction; only accumulated time counts.
        if (!looping && currentTime >= lifetime)
        {
            Destroy(gameObject);
        }
    }
}
