/*
 * Adds a Tools menu entry that opens an editor window; the window's OnGUI draws nothing.
 */
using UnityEditor;
using UnityEngine;

public class Cycle2DEditor : EditorWindow
{
    [MenuItem("Tools/Cycle2DEditor")]
    public static void Init()
    {
        GetWindow(typeof(Cycle2DEditor));
    }

    private void OnGUI()
    {
        
    }
}
