/*
 * Slides the candle between a resting point and the book, moving toward the book while the camera
 * reports it there and back otherwise.
 */
using UnityEngine;

public class TableCandle : MonoBehaviour
{
    public Transform initialPosition;
    public Transform bookPosition;
    public TableCamera tableCamera;

    public float speed = 2f;
    private float candleLerp;

    void Update()
    {
        // Speed is in full trips per second, so at 2 a trip takes half a second; clamping lets a
        // reversal start at once.
        candleLerp += Time.deltaTime * speed * (tableCamera.candleAtBook ? 1 : -1);
        candleLerp = Mathf.Clamp01(candleLerp);

        transform.position = Vector3.Lerp(initialPosition.position, bookPosition.position, candleLerp);
    }
}
