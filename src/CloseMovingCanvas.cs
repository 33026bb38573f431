/*
 * Swaps two objects' visibility: hides MovingCanvas and shows Canvas.
 */
using UnityEngine;

public class CloseMovingCanvas : MonoBehaviour
{
    public GameObject MovingCanvas;
    public GameObject Canvas;

    public void CloseMovingCanvasFunction()
    {
        MovingCanvas.SetActive(false);
        Canvas.SetActive(true);
    }
}
