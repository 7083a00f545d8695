/*
 * Draws a green vertical axis and a red horizontal axis through the origin every frame, also in
 * edit mode, while showGrid is true.
 */
using UnityEngine;

[ExecuteInEditMode]
public class DebugGrid : MonoBehaviour
{
    private static readonly int orthoSizeHeight = 480;
    /// <summary>
    /// 480 * 2 / 3 = 320, so the lines span x from -320 to 320 and y from -480 to 480.
    /// </summary>
    private static readonly int orthoSizeWidth = orthoSizeHeight * 2 / 3;

    private static readonly Vector3 xaxis1 = new Vector3(-orthoSizeWidth, 0, 0);
    private static readonly Vector3 xaxis2 = new Vector3(orthoSizeWidth, 0, 0);
    private static readonly Vector3 yaxis1 = new Vector3(0, -orthoSizeHeight, 0);
    private static readonly Vector3 yaxis2 = new Vector3(0, orthoSizeHeight, 0);

    // Update is called once per frame
    void Update()
    {
        if (!showGrid)
        {
            return;
        }
        
        // Y軸線の描画
		Debug.DrawLine(yaxis1, yaxis2, Color.green);
        // X軸線の描画
		Debug.DrawLine(xaxis1, xaxis2, Color.red);
    }

    public bool showGrid = true;
}
