/*
 * Drives global environment lighting: cubemaps, a LUT, environment rotation, a tint from a
 * time-of-day gradient and point-light settings go to global shader values, and the same settings
 * are shown on this object's preview material. Several instances can exist, but only the static
 * active one writes globals and advances time; the first to update when none is active claims it,
 * and SetAsActiveLighting takes it over. Each Update runs registered callbacks, then eases
 * timeOfDay toward the target set by SetTimeOfDay, then pushes the globals. TimeOfDayLight and
 * TimeOfDayRotation read the result through GetTimeOfDay.
 */
using UnityEngine;
using System.Collections.Generic;

[ExecuteInEditMode]
public class IxretecLighting : MonoBehaviour
{
	public bool isSourceHDR = false;
	public Cubemap sourceCubemap = null;
	public Cubemap specularCubemap = null;
	public Cubemap diffuseCubemap = null;
	public Texture2D environmentLUT = null;
	public bool ignoreGameTime = false;
    /// <summary>
    /// Game times at which the current time-of-day transition starts and ends; a start of zero
    /// means SetTimeOfDay has not taken effect yet.
    /// </summary>
    private float startTimeOfDayTime = 0;
    private float endTimeOfDayTime = 0;
	public bool useWhiteEnvironment = false;
	public Vector3 environmentRotation;
	[Range(0.0f, 5.0f)]
	public float sourceGamma = 1.0f;
	[Range(0, 2)]
	public float timeOfDay = 0.5f;
	public Gradient environmentTint = new Gradient();
	/// <summary>
	/// Time-of-day values at the start and end of the transition, which UpdateTime interpolates
	/// between.
	/// </summary>
	private float startTimeOfDay = 0.5f;
	private float endTimeOfDay = 0.5f;

    public bool usePointLights = true;
    public bool useEnvironmentLight = true;
    public float environmentIntensity = 1.0f;
    [Range(0.0f, .5f)]
    public float pointLightRadius = 0.05f;

    /// <summary>
    /// A callback that returns true is removed after that call; returning false keeps it running
    /// every frame.
    /// </summary>
    public delegate bool UpdateLightingCallback(IxretecLighting target);
	private List<UpdateLightingCallback> updateLightingCallbacks = new List<UpdateLightingCallback>();

    /// <summary>
    /// The one instance allowed to write globals and advance time; it is cleared on disable so
    /// another instance can claim it.
    /// </summary>
    private static IxretecLighting activeLighting = null;

    void OnEnable()
    {
        if (Application.isPlaying)
        {
            // Don't render the preview cubemap during game play.
            GetComponent<Renderer>().enabled = !Application.isPlaying;
        }
			
		PreviewSourceCubemap();
			
		UpdateGlobalShaderConstants();
    }

    void OnDisable()
    {
        if (activeLighting == this)
        {
            activeLighting = null;
        }
    }

    void Update()
    {
		UpdateCallbacks();
		UpdateTime();
		UpdateGlobalShaderConstants();
    }
	
	private void UpdateCallbacks() {
		updateLightingCallbacks.RemoveAll((UpdateLightingCallback callback) => {
			return callback(this);
		});
	}
	
	public void AddCallback(UpdateLightingCallback callback) {
		updateLightingCallbacks.Add(callback);
	}

    public void PreviewSourceCubemap()
    {
        SetPreviewCubemap(sourceCubemap, true, isSourceHDR);
    }

    public void PreviewSpecularCubemap()
    {
        SetPreviewCubemap(specularCubemap, true, true);
    }

    public void PreviewDiffuseCubemap()
    {
        SetPreviewCubemap(diffuseCubemap, false, true);
    }
	
	public void SetAsActiveLighting() {
        activeLighting = this;

        PreviewSourceCubemap();

        UpdateGlobalShaderConstants();
	}

    private void SetPreviewCubemap(Cubemap cubemap, bool useReflectionVector, bool isCubemapHDR)
    {
        // Builds a preview material from the cubemap preview shader when the renderer has none.
        if (GetComponent<Renderer>().sharedMaterial == null)
        {
            Shader shader = Shader.Find("Ixretec/CubemapPreview");
            GetComponent<Renderer>().material = new Material(shader);
        }

        if (cubemap != null)
        {
            GetComponent<Renderer>().sharedMaterial.SetTexture("_EnvironmentMap", cubemap);
            GetComponent<Renderer>().sharedMaterial.SetFloat("_UseReflectionVector", useReflectionVector ? 1.0f : 0.0f);
            GetComponent<Renderer>().sharedMaterial.SetFloat("_IsEnvironmentHDR", isCubemapHDR ? 1.0f : 0.0f);
            UpdatePreviewColor();
        }
    }

    private void UpdatePreviewColor()
    {
        if (GetComponent<Renderer>().sharedMaterial != null)
        {
            Color color = environmentTint.Evaluate(Mathf.Repeat(timeOfDay, 1.0f)).linear;
			// A white environment zeroes the RGB intensity and sets alpha to 1, and a disabled
			// environment light zeroes both, matching lightScaleBias x and y below.
			color *= useEnvironmentLight ? (useWhiteEnvironment ? 0.0f : environmentIntensity) : 0.0f;
            color.a = useEnvironmentLight ? (useWhiteEnvironment ? 1 : 0) : 0;
            GetComponent<Renderer>().sharedMaterial.SetVector("_EnvironmentScaleBias", color);

            // Just for previewing.
            Quaternion rotation = Quaternion.Euler(environmentRotation);
            Matrix4x4 rotationMatrix = Matrix4x4.TRS(Vector3.zero, rotation, Vector3.one);
            GetComponent<Renderer>().sharedMaterial.SetMatrix("_EnvironmentRotation", rotationMatrix);

            // Source gamma applies only while the source cubemap is the one being previewed; the
            // specular and diffuse previews use 1.
            float gamma = GetComponent<Renderer>().sharedMaterial.GetTexture("_EnvironmentMap") == sourceCubemap ? sourceGamma : 1.0f;
            GetComponent<Renderer>().sharedMaterial.SetFloat("_EnvironmentGamma", gamma);
        }
    }
    public void UpdateGlobalShaderConstants()
    {
        //Only the current active lighting component will actually update
        //global settings. The callbacks will still be called on the others.
        if (activeLighting == null)
        {
            activeLighting = this;
        }

        if (activeLighting != this)
        {
            return;
        }

        // A null texture is skipped, so whatever global was bound before stays bound.
        if (sourceCubemap != null)
        {
            Shader.SetGlobalTexture("_GlobalEnvironmentMap", sourceCubemap);
        }

        if (specularCubemap != null)
        {
            Shader.SetGlobalTexture("_GlobalSpecularCubemap", specularCubemap);
        }

        if (diffuseCubemap != null)
        {
            Shader.SetGlobalTexture("_GlobalDiffuseCubemap", diffuseCubemap);
        }

        if (environmentLUT != null)
        {
            Shader.SetGlobalTexture("_GlobalEnvironmentLUT", environmentLUT);
        }

        Vector4 lightScaleBias = Vector4.zero;
        // x carries the environment intensity, y a white-environment flag and z a point-light
        // flag.
        lightScaleBias.x = useEnvironmentLight ? (useWhiteEnvironment ? 0.0f : environmentIntensity) : 0;
        lightScaleBias.y = useEnvironmentLight ? (useWhiteEnvironment ? 1 : 0) : 0;
        lightScaleBias.z = usePointLights ? 1 : 0;
        lightScaleBias.w = 0.0f;

        lightScaleBias.x = Mathf.Max(lightScaleBias.x, 0.0f);

        Shader.SetGlobalVector("_GlobalLightingScaleBias", lightScaleBias);

        Quaternion rotation = Quaternion.Euler(environmentRotation);
        Matrix4x4 rotationMatrix = Matrix4x4.TRS(Vector3.zero, rotation, Vector3.one);
        Shader.SetGlobalMatrix("_GlobalEnvironmentRotation", rotationMatrix);

        float time = Mathf.Repeat(timeOfDay, 1.0f);
        Color color = environmentTint.Evaluate(time).linear;
        Shader.SetGlobalVector("_GlobalEnvironmentTint", color);

        Shader.SetGlobalFloat("_GlobalPointLightRadius", pointLightRadius);

        UpdatePreviewColor();
    }

    private void UpdateTime()
    {
        //Only the current active lighting component will actually update
        //global settings. The callbacks will still be called on the others.
        if (activeLighting == null)
        {
            activeLighting = this;
        }

        if (activeLighting != this)
        {
            return;
        }

        // In the editor, or with ignoreGameTime set, timeOfDay stays as set in the inspector.
        if (ignoreGameTime || !Application.isPlaying)
        {
            return;
        }
        // a goes from 0 to 1 over the transition; when the end is earlier than the start it is
        // pushed up by one, so start 0.9 and end 0.1 become 0.9 to 1.1, and halfway gives 1.0,
        // which wraps to 0.
        float a = Mathf.InverseLerp(startTimeOfDayTime, endTimeOfDayTime, Time.time);
        float endTime = (endTimeOfDay < startTimeOfDay) ? endTimeOfDay + 1.0f : endTimeOfDay;
        timeOfDay = Mathf.Lerp(startTimeOfDay, endTime, a);
        timeOfDay = Mathf.Repeat(timeOfDay, 1.0f);
    }
	
	public static void SetTimeOfDay(float newTimeOfDay) {
        if (activeLighting != null && !activeLighting.ignoreGameTime) {
            // Repeating the current target is ignored, so a running transition is not restarted.
            if (newTimeOfDay != activeLighting.endTimeOfDay)
            {
                // Never set, e.g. first time.
                if (activeLighting.startTimeOfDayTime == 0)
                {
                    activeLighting.startTimeOfDay = newTimeOfDay;
                    activeLighting.startTimeOfDayTime = Time.time;
                    activeLighting.endTimeOfDay = newTimeOfDay;
                    activeLighting.endTimeOfDayTime = Time.time;
                }
                else
                {
                    float now = Time.time;
                    float endTime = activeLighting.startTimeOfDayTime;
                    // The new transition starts from the current interpolated time and lasts as
                    // long as the gap since the previous one began: calls at times 10 and 40 give
                    // a transition from 40 to 70.
                    float duration = now - endTime;
                    activeLighting.startTimeOfDay = activeLighting.timeOfDay;
                    activeLighting.startTimeOfDayTime = now;
                    activeLighting.endTimeOfDay = newTimeOfDay;
                    activeLighting.endTimeOfDayTime = now + duration;
                }
            }
        }
	}
	
	public static float GetTimeOfDay() {
		// Returns 0 when there is no active instance.
		if(activeLighting == null) { return 0.0f; }
		
		return Mathf.Repeat(activeLighting.timeOfDay,1.0f);
	}
}
