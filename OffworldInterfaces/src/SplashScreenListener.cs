using System.Linq;
using UnityEngine;

/// <summary>
/// Front end UI script for welcoming screen.
/// </summary>
public class SplashScreenListener : BaseScreenListener
{

  public MovieTexture movieClip;
  public float insetTime;
  public bool playInEditor;
  public float fadeTime = 1.0f;

  private const int NUM_MOUSE_BUTTONS = 3;

  private bool hasStarted = false;
  private bool isFading = false;
  private AudioSource audioSource;
  private float playbackTime;
  private float fadeOutTime;

  /// <summary>
  /// When front-end UI is complete
  /// </summary>
  public override void Begin(MainScreenListener parent)
  {
    mParent = parent;
  }

  public override void End()
  {
    if (movieClip != null)
    {
      movieClip.Pause();
    }
  }

  // Update is called once per frame
  public void Update()
  {

    if (isFading)
    {
    
      // Once fadeTime has elapsed, the screen switch is requested every frame until this screen is
      // replaced.
      fadeOutTime += Time.deltaTime;

      if ( fadeOutTime >= fadeTime )
      {
        mParent.SwitchScreens(MainScreenListener.MenuScreen.Start);
      }
    }
    else if ((!playInEditor) && Application.isEditor)
    {
      ExitSplashScreen();
    }
    else if (movieClip == null)
    { 
      ExitSplashScreen();
    }
    else if (!hasStarted )
    {
      // Playback and its separately played audio start together only once the clip is ready. Until
      // then nothing advances.
      if (movieClip.isReadyToPlay )
      {
        movieClip.Play();

        // The source is added to the parent object, so ExitSplashScreen must destroy it.
        audioSource = mParent.gameObject.AddComponent<AudioSource>();
        audioSource.clip = movieClip.audioClip;
        audioSource.Play();

        playbackTime = 0.0f;

        hasStarted = true;
      }

    }
    else
    {
      playbackTime += Time.deltaTime;
    
      // Account for a range of end values a movie could have. 
      if (playbackTime >= (movieClip.duration - insetTime) || IsSplashScreenEscapeKey() )
      {
        ExitSplashScreen();
      }
    }
  }

  private void ExitSplashScreen()
  {
    if (movieClip != null)
    {
      movieClip.Pause();
    }

    // Null when the movie never started, for example when it was skipped in the editor.
    if (audioSource != null)
    {
      audioSource.Stop();
      GameObject.Destroy(audioSource);
    }

    isFading = true;
  }

  private bool IsSplashScreenEscapeKey()
  {
    // Several different mouse buttons can also be used to exit the splash screen
    for (int i = 0; i < NUM_MOUSE_BUTTONS; ++i )
    {
      if (Input.GetMouseButtonDown(i) )
      {
        return true;
      }
    }

    return Input.GetKeyDown ( KeyCode.Escape ) || 
           Input.GetKeyDown ( KeyCode.Return ) ||
           Input.GetKeyDown ( KeyCode.Space );
  }

  public override void OnGUI()
  {
    // The level runs from 1 down to 0 over fadeTime. For example, with fadeTime 1 and 0.25 s
    // elapsed, it is 0.75 before easing. The epsilon avoids dividing by zero when fadeTime is 0.
    // Values past the end go negative.
    float movieLevel = 1.0f - ( fadeOutTime / Mathf.Max( fadeTime, MathUtilities.cEPSILON ) );
    movieLevel = MathUtilities.SmoothStep( 0.0f, 1.0f, movieLevel ); // Not strictly necessary. Provides nicer easing.

    // Fade the Unity GUI on QUIT, using black. Since the previous screen is deactivated on each MenuScreen change,
    // we won't blend into the previous scene, just fade it out quickly.

    Color oldColor = GUI.color;

    GUI.color = new Color( 0, 0, 0, movieLevel );

    GUI.DrawTexture ( new Rect( 0, 0, Screen.width, Screen.height ), Texture2D.whiteTexture, ScaleMode.StretchToFill, true );

    if (hasStarted)
    {
      if (!isFading)
      {
        // The movie has finished fading in so we can display it.
      
        // Respect the aspect ratio of the movie clip.
        float aspectRatio = ((float)movieClip.width) / (float)movieClip.height;
      
        // Despite the names, this one is the drawn width and the next is the drawn height. For
        // example, a 16:9 clip on 1920x1200 gives min(2133, 1920) = 1920 wide and 1080 tall,
        // centred 60 px from the top.
        float heightMaintainingAspectRatio = Mathf.Min(Screen.height * aspectRatio, Screen.width );
        float widthMaintainingAspectRatio = heightMaintainingAspectRatio / aspectRatio;

        GUI.color = new Color( 1, 1, 1, movieLevel );
        GUI.DrawTexture(new Rect((Screen.width - heightMaintainingAspectRatio) / 2, (Screen.height - widthMaintainingAspectRatio) / 2, heightMaintainingAspectRatio, widthMaintainingAspectRatio), movieClip, ScaleMode.StretchToFill, true);

      }
    }

    // Restored so later OnGUI drawing is not tinted.
    GUI.color = oldColor;
  }
}
