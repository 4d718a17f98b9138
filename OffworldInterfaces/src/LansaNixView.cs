using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using UnityEngine;
using LansaNix;
using LansaNix.Binding;

/// <summary>
/// The HTML view drawn over a camera (the main camera carries one for the menu and HUD pages).
/// View is null until the renderer has made the view; the page is loaded into it when it exists.
/// The view is asked for in the first Update in which the scene's LansaNixSystem has a view
/// context, so the flags the other components set in their Start are in it; the renderer tells of
/// its creation in a later pump. Whenever a page is ready for bindings, the [SolrovioMethod]
/// methods of the components on this GameObject are bound to it (loading the next page releases
/// them). Disabling keeps the view; destroying disposes it.
/// </summary>
public class LansaNixView : MonoBehaviour
{
    LansaNix.View mView;
    ViewListener mListener;
    LansaNixSystem mSystem;
    readonly List<MonoBehaviour> maBoundComponents = new List<MonoBehaviour>();
    string mzPage;

    public LansaNix.View View
    {
        get { return mView; }
    }

    public bool ReceivesInput { get; set; }

    // Clicks on transparent parts of the page go through to the game.
    public bool SupportClickThrough { get; set; }

    public bool CorrectGamma { get; set; }

    // Setting the page that is already set does nothing; Reload loads it again.
    public string Page
    {
        get { return mzPage; }
        set
        {
            if (mzPage == value)
            {
                return;
            }
            mzPage = value;
            if (mView != null)
            {
                mView.Load(value);
            }
        }
    }

    public void Reload(bool ignoreCache)
    {
        if (mView != null)
        {
            mView.Reload(ignoreCache);
        }
    }

    void Start()
    {
        mSystem = FindObjectOfType<LansaNixSystem>();
    }

    void Update()
    {
        if (mListener == null && mSystem != null && mSystem.Context != null)
        {
            CreateView(mSystem.Context);
        }
    }

    void CreateView(ViewContext context)
    {
        mListener = new ViewListener();
        mListener.ViewCreated += view => mView = view;
        mListener.ReadyForBindings += (frameId, path, isMainFrame) => BindMethods();
        mListener.BindingsReleased += (frameId, path, isMainFrame) => UnbindMethods();
        Camera camera = GetComponent<Camera>();
        using (ViewInfo info = new ViewInfo())
        {
            info.Width = camera.pixelWidth;
            info.Height = camera.pixelHeight;
            // drawn over the game
            info.IsTransparent = true;
            info.SupportClickThrough = SupportClickThrough;
            context.CreateView(info, mzPage, mListener);
        }
    }

    // The page calls a method by its attribute's name; the methods may be non-public or inherited.
    void BindMethods()
    {
        foreach (MonoBehaviour component in GetComponents<MonoBehaviour>())
        {
            for (Type type = component.GetType(); type != typeof(MonoBehaviour); type = type.BaseType)
            {
                foreach (MethodInfo method in type.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    SolrovioMethodAttribute bound = method.GetCustomAttribute<SolrovioMethodAttribute>();
                    if (bound == null)
                    {
                        continue;
                    }
                    Type[] signature = method.GetParameters().Select(p => p.ParameterType).Concat(new[] { method.ReturnType }).ToArray();
                    mView.BindCall(bound.Name, method.CreateDelegate(Expression.GetDelegateType(signature), component));
                    if (!maBoundComponents.Contains(component))
                    {
                        maBoundComponents.Add(component);
                    }
                }
            }
        }
    }

    void UnbindMethods()
    {
        foreach (MonoBehaviour component in maBoundComponents)
        {
            mView.UnbindObject(component);
        }
        maBoundComponents.Clear();
    }

    void OnDestroy()
    {
        if (mView != null)
        {
            UnbindMethods();
            mView.Dispose();
            mView = null;
        }
        if (mListener != null)
        {
            mListener.Dispose();
            mListener = null;
        }
    }
}
