/*
 * Keeps timed on-screen messages and marker spheres grouped by category. Update must run each
 * frame: it drops messages whose unscaled expiry time has passed and redraws every sphere, while
 * OnGUI draws the remaining messages as a stacked list. Spheres stay until ClearCategory empties
 * their category.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// On-screen debug output: timed messages drawn by OnGUI, and marker spheres grouped by category
/// that stay until their category is cleared.
/// </summary>
public class MDebugUtils
{
    class Message
    {
        public string text;
        public float expireTime;
        public Color color;
    }

    class Sphere
    {
        public Vector3 position;
        public float radius;
        public Color color;
    }

    List<Message> mMessages = new List<Message>();
    /// <summary>
    /// One list per category, indexed by the enum value; the constructor fills every slot so Add
    /// and Clear never meet null.
    /// </summary>
    List<Sphere>[] maSpheres = new List<Sphere>[(int)DebugCategory.NUM_DEBUG_CATEGORIES];

    public MDebugUtils()
    {
        for (int i = 0; i < maSpheres.Length; i++)
        {
            maSpheres[i] = new List<Sphere>();
        }
    }

    public void AddMessage(string text, float duration, Color color)
    {
        // Expiry uses unscaled time, so a duration of 2 set at time 10 expires at 12 regardless of
        // Time.timeScale.
        mMessages.Add(new Message { text = text, expireTime = Time.unscaledTime + duration, color = color });
    }

    public void AddSphere(DebugCategory category, Vector3 position, float radius, Color color)
    {
        maSpheres[(int)category].Add(new Sphere { position = position, radius = radius, color = color });
    }

    public void ClearCategory(DebugCategory category)
    {
        maSpheres[(int)category].Clear();
    }

    public void Update()
    {
        float now = Time.unscaledTime;
        mMessages.RemoveAll(m => m.expireTime <= now);

        foreach (List<Sphere> spheres in maSpheres)
        {
            foreach (Sphere s in spheres)
            {
                // Each sphere is drawn as three crossing lines of length 2·radius along the world
                // axes.
                Debug.DrawLine(s.position - Vector3.right * s.radius, s.position + Vector3.right * s.radius, s.color);
                Debug.DrawLine(s.position - Vector3.up * s.radius, s.position + Vector3.up * s.radius, s.color);
                Debug.DrawLine(s.position - Vector3.forward * s.radius, s.position + Vector3.forward * s.radius, s.color);
            }
        }
    }

    public void OnGUI()
    {
        Color oldColor = GUI.color;
        float top = 10.0f;
        foreach (Message m in mMessages)
        {
            GUI.color = m.color;
            GUI.Label(new Rect(10.0f, top, Screen.width - 20.0f, 25.0f), m.text);
            // Each row is 25 pixels tall, so the third message starts at y = 60.
            top += 25.0f;
        }
        GUI.color = oldColor;
    }
}
