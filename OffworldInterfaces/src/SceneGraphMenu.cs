/*
 * Draws an immediate-mode debug browser over the Unity scene hierarchy and is meant to be called
 * from an OnGUI pass. SetSelectedObject is the only place that changes what is listed. It fills
 * sceneGraphObjects with the root objects or with the chosen object's direct children, clears the
 * filter and asks for the filter box to take focus again. OnGUI draws the filter box and an
 * ancestor breadcrumb, then ShowSceneGraph lists one row per object with an active toggle, a
 * drill-down button and a camera zoom button. When properties are shown, reflection lists each
 * component's fields and properties that match the filter, and bool members can be edited in
 * place.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using OffworldInterfaces;

public class SceneGraphMenu
{
    /// <summary>
    /// Width of every label column and also of the Zoom button, so names and values line up across
    /// rows.
    /// </summary>
    private const int cFIELD_LABEL_WIDTH = 170;

    AppMain APP;

    GameObject selectedObject;
    bool showProperties = false;

    /// <summary>
    /// Objects listed in the current view; only SetSelectedObject rebuilds it, and each pass
    /// removes destroyed entries from it.
    /// </summary>
    List<GameObject> sceneGraphObjects = new List<GameObject>();

    string filterText = string.Empty;


    /// <summary>
    /// Makes the first OnGUI call fill the list with the root objects instead of doing it in the
    /// constructor.
    /// </summary>
    bool firstTime = true;

    public SceneGraphMenu()
    {

        APP = AppMain.gApp;
    }

    /// <summary>
    /// Every selection change sets this, so the filter box takes keyboard focus once and the flag
    /// is then cleared.
    /// </summary>
    bool focusFilterText = true;

    public void OnGUI()
    {
        if (firstTime)
        {
            firstTime = false;
            SetSelectedObject(null);
        }

        // Destroyed GameObjects compare equal to null in Unity, so this drops rows for objects
        // removed since the list was built.
        sceneGraphObjects = sceneGraphObjects.Where(go => (go != null)).ToList();

        //filtering
        GUILayout.BeginHorizontal();
        {
            GUILayout.Label("Filter", GUILayout.Width(100));
            GUI.SetNextControlName("FilterText");
            filterText = GUILayout.TextField(filterText, GUILayout.Width(200));
            // Focus is requested during a Layout event and the flag is cleared at once, so focus
            // is taken only after a selection change and the user can click away afterwards.
            bool needToFocus = (focusFilterText && Event.current.rawType == EventType.Layout);
            if (needToFocus)
            {
                GUI.FocusControl("FilterText");
                focusFilterText = false;
            }
            // Clears the pending control name so no later control is also named FilterText.
            GUI.SetNextControlName(string.Empty);
        }
        GUILayout.EndHorizontal();

        GUILayout.BeginHorizontal();
        {
            GUILayout.Label("Hierarchy:", GUILayout.ExpandWidth(false));
            if (GUILayout.Button("Root", GUILayout.ExpandWidth(false)))
            {
                SetSelectedObject(null);
            }
            // The breadcrumb buttons let the user jump straight back to any ancestor of the
            // selection.
            List<GameObject> ancestors = RenderUtilities.GetAncestors(selectedObject);
            for (int i = ancestors.Count - 1; i >= 0; i--) // loop backwards to print them in the correct order
            {
                GUILayout.Label("->", GUILayout.ExpandWidth(false));
                if (GUILayout.Button(ancestors[i].name, GUILayout.ExpandWidth(false)))
                {
                    SetSelectedObject(ancestors[i]);
                }
            }
        }
        GUILayout.EndHorizontal();

        ShowSceneGraph();

        if (selectedObject != null)
        {
            if (GUILayout.Button(showProperties ? "Hide Properties" : "Show Properties", GUILayout.Width(200)))
            {
                showProperties = !showProperties;
            }

            if (showProperties)
            {
                ShowProperties(selectedObject, filterText);
            }
        }
    }

    /// <summary>
    /// Draws one row for each listed object whose name matches the filter, while the count label
    /// shows the unfiltered total.
    /// </summary>
    void ShowSceneGraph()
    {
        GameObject newlySelectedGameObject = null;

        GUILayout.Label("Children: " + sceneGraphObjects.Count);

        DrawSeparator();

        foreach (var go in sceneGraphObjects)
        {
            //filter
            if (!go.name.ContainsIgnoreCase(filterText))
                continue;

            GUILayout.BeginHorizontal();
            {
                GUILayout.Label(go.name, GUILayout.Width(cFIELD_LABEL_WIDTH));

                // The toggle's result is written back on every pass, so clicking it activates or
                // deactivates the real object.
                go.SetActive(GUILayout.Toggle(go.activeSelf, "Active", GUILayout.Width(70)));

                // The drill-down is only recorded here, so the rest of this pass keeps drawing the
                // list it started with.
                if (GUILayout.Button("Children (" + go.transform.childCount + ")"
                    , GUILayout.Width(100)))
                {
                    newlySelectedGameObject = go;
                }
                // RepeatButton returns true on every pass while it is held, so the camera keeps
                // retargeting the object's position until the button is released.
                if (GUILayout.RepeatButton("Zoom " + go.transform.position, GUILayout.Width(cFIELD_LABEL_WIDTH)))
                {
                    APP.HUDListener.GetMainCamera().TargetLookAt = go.transform.position;
                }
            }
            GUILayout.EndHorizontal();
        } // endforeach

        if (newlySelectedGameObject != null)
        {
            this.SetSelectedObject(newlySelectedGameObject);
        }
    }

    /// <summary>
    /// Besides replacing the list, a selection change clears the filter and asks for it to be
    /// focused again. An object with no children opens its properties straight away, because its
    /// list is empty.
    /// </summary>
    void SetSelectedObject(GameObject go)
    {
        selectedObject = go;

        if (go == null)
        {
            // The root view keeps only objects with no parent. FindObjectsOfType returns only
            // active objects, so a root switched off with the Active toggle disappears the next
            // time Root is chosen.
            sceneGraphObjects = UnityEngine.Object.FindObjectsOfType<GameObject>().Where(x => x.transform != null && x.transform.parent == null).ToList();
        }
        else
        {
            sceneGraphObjects = RenderUtilities.GetImmediateChildren(go);
        }

        showProperties = sceneGraphObjects.IsEmpty();
        filterText = string.Empty;
        focusFilterText = true;
    }

    /// <summary>
    /// Property names left out of the component listing; fields are not checked against this set.
    /// </summary>
    static HashSet<string> skippedProperties = new HashSet<string> { "transform", "gameObject", "tag", "name", "hideFlags" };

    static void ShowProperties(GameObject go, string filterText)
    {
        if (go == null)
            return;

        DrawSeparator();
        GUILayout.Label("Properties for " + go.name);
        DrawSeparator();

        Component[] components = go.GetComponents<Component>();

        components.ForEach(c => ShowComponent(c, filterText));
    }

    /// <summary>
    /// Public and non-public instance members are gathered and filtered by name first. The
    /// component is shown when the filter is empty, its type name matches, or any member matches.
    /// If only the type name matches, the header is drawn with no member rows.
    /// </summary>
    static void ShowComponent(Component component, string filterText)
    {
        System.Reflection.BindingFlags bindingFlags = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic;
        var fields = component.GetType().GetFields(bindingFlags).Where(f => ShouldShowField(f, filterText)).ToArray();
        var properties = component.GetType().GetProperties(bindingFlags).Where(p => ShouldShowProperty(p, filterText)).ToArray();

        string componentName = component.GetType().Name;

        bool showComponent = string.IsNullOrEmpty(filterText)
                             || componentName.ContainsIgnoreCase(filterText)
                             || !ArrayUtilities.IsEmpty(fields)
                             || !ArrayUtilities.IsEmpty(properties);

        if (showComponent)
        {
            DrawField("Component", componentName);
            fields.ForEach(f => DrawField(f, component));
            properties.ForEach(p => DrawProperty(p, component));
            DrawBlankLine();
            DrawSeparator();
        }
    }


    static void DrawField(string label, string value)
    {
        GUILayout.BeginHorizontal();
        {
            GUILayout.Label(label + ":", GUILayout.Width(cFIELD_LABEL_WIDTH));
            GUILayout.Label(value);
        }
        GUILayout.EndHorizontal();
    }

    /// <summary>
    /// Returns the toggle's state after this pass, which differs from value only when the user
    /// clicked it.
    /// </summary>
    static bool DrawField(string label, bool value)
    {
        GUILayout.BeginHorizontal();
        {
            GUILayout.Label(label + ":", GUILayout.Width(cFIELD_LABEL_WIDTH));
            value = GUILayout.Toggle(value, string.Empty);
        }
        GUILayout.EndHorizontal();

        return value;
    }

    /// <summary>
    /// Only bool fields become editable toggles, and they are written back through reflection only
    /// when their state changed; every other field is shown as text.
    /// </summary>
    static void DrawField(System.Reflection.FieldInfo field, object source)
    {
        var fieldName = field.Name;
        var value = field.GetValue(source);


        if (field.FieldType == typeof(bool))
        {
            var boolValue = Convert.ToBoolean(value);
            var alteredValue = DrawField(fieldName, boolValue);

            if (alteredValue != boolValue)
            {
                field.SetValue(source, alteredValue);
            }
        }
        else
        {
            DrawField(fieldName, value.SafeToString());
        }
    }


    /// <summary>
    /// Reading a property runs its getter on every GUI pass. Only bool properties that have a
    /// setter are editable; read-only and non-bool properties are shown as text.
    /// </summary>
    static void DrawProperty(System.Reflection.PropertyInfo property, object source)
    {
        var propertyName = property.Name;
        var value = property.GetValue(source, null);

        if (property.CanWrite)
        {
            if (property.PropertyType == typeof(bool))
            {
                var boolValue = Convert.ToBoolean(value);
                var alteredValue = DrawField(propertyName, boolValue);

                if (alteredValue != boolValue)
                {
                    property.SetValue(source, alteredValue, null);
                }
            }
            else
            {
                DrawField(propertyName, value.SafeToString());
            }
        }
        else
        {
            DrawField(propertyName, value.SafeToString());
        }
    }


    static void DrawSeparator()
    {
        GUILayout.Label("-------------------------------------------------------------");
    }

    static void DrawBlankLine()
    {
        GUILayout.Label(string.Empty);
    }

    /// <summary>
    /// A field is kept only when its name matches the filter; unlike properties, no names or
    /// attributes are excluded.
    /// </summary>
    static bool ShouldShowField(System.Reflection.FieldInfo field, string filterText)
    {
        if (field == null)
            return false;

        if (!field.Name.ContainsIgnoreCase(filterText))
            return false;

        return true;
    }

    /// <summary>
    /// Obsolete properties, names in skippedProperties and properties without a getter are rejected
    /// before the name filter, so DrawProperty only receives readable members.
    /// </summary>
    static bool ShouldShowProperty(System.Reflection.PropertyInfo property, string filterText)
    {
        if (property == null)
            return false;

        if (System.Attribute.IsDefined(property, typeof(ObsoleteAttribute)))
            return false;

        if (skippedProperties.Contains(property.Name))
            return false;

        if (!property.CanRead)
            return false;


        if (!property.Name.ContainsIgnoreCase(filterText))
            return false;

        return true;
    }
}
