/*
 * Fades a full-screen ScreenOverlay tint on this camera toward targetColor every frame. It uses
 * unscaled time, so the fade keeps running while the game is paused. FadeIn clears the target
 * alpha, either at once or after a delay. Start creates the overlay that Update relies on.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class MCameraFade : MonoBehaviour
{
	public Texture2D texture;
	public Shader overlayShader;

	public Color targetColor = new Color( 1, 1, 1, 1 );

	public float speed = 1.0f;

	public bool IsFadeIn
	{
		get
		{
			return targetColor.a == 0.0f;
		}
	}

	private ScreenOverlay screenOverlay;

	private float startDelay;

	public void Start()
	{
		screenOverlay = gameObject.AddComponent<ScreenOverlay>();
		screenOverlay.texture = texture;
		screenOverlay.tint = targetColor;
		screenOverlay.overlayShader = overlayShader;
	}

	void Update()
	{
		float dt = Time.unscaledDeltaTime;

		if ( startDelay > 0.0f )
		{
			startDelay -= dt;
			if ( startDelay <= 0.0f )
			{
				startDelay = 0.0f;
				targetColor.a = 0.0f;
			}
		}

		// A lerp by dt*speed each frame gives an exponential approach: at speed 1 and 60 fps,
		// about 1/60 of the remaining difference closes per frame.
		screenOverlay.tint = Color.Lerp( screenOverlay.tint, targetColor, Time.unscaledDeltaTime * speed );
		// Switches the overlay off once it is almost fully transparent.
		screenOverlay.enabled = screenOverlay.tint.a > 0.001f;
	}

	public void FadeIn( float startDelay = 0.0f )
	{
		// A negative delay counts as zero, which fades immediately.
		this.startDelay = Mathf.Max( startDelay, 0.0f );
		if ( this.startDelay == 0.0f )
		{
			targetColor.a = 0.0f;
		}
	}
}
