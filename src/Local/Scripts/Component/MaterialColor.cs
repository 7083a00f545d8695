/*
 * Tints this object's material with the color field once in Start, so later changes to the field
 * are not applied.
 */
using UnityEngine;

/// マテリアルのカラー

[AddComponentMenu( "Framework/MaterialColor" ) ]
public class MaterialColor : FrameworkComponent {

    public Color color = Color.white;

    void Start () {
        if( renderer != null && renderer.material != null )
        {
            renderer.material.color = color;
        }
    }

    void Update () {
    }
}
