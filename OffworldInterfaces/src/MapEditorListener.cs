using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// The map editor's UI side: the chosen height brush mode (0 raise, 1 lower, 2 flatten) and the
/// display of the tile under the cursor.
/// </summary>
public class MapEditorListener : MonoBehaviour
{
    public int CurrentHeightMode;
    public Text textCursorCoords;

    public bool IsMouseOnUI()
    {
        return EventSystem.current != null && EventSystem.current.IsPointerOverGameObject();
    }

    public void SetCursorCoords(Vector3i coords)
    {
        if (textCursorCoords != null)
        {
            textCursorCoords.text = coords.x + ", " + coords.z;
        }
    }
}
