/*
 * Paints red discs of radius 10 pixels into a 128 by 128 texture while the left mouse button is
 * held. The texture is shown through a RawImage, and the pointer is measured against the container
 * assigned in the inspector. Start creates and clears the texture, Update converts the pointer to
 * pixel coordinates, Circle draws, and OnImageDiscovered floods every pixel red.
 */
using UnityEngine;
using UnityEngine.UI;

public class drawTest : MonoBehaviour
{

    public RectTransform container;

    public RawImage img;

    Texture2D texture;

    bool drawC;
    Vector2 rf;

    Color[] pixels;

    int countPixel;
    int CIRCLE_RADIUS = 10;

    void Start()
    {

        texture = new Texture2D(128, 128);
        img.texture = texture;
        for (int i = 0; i < texture.height; i++)
        {
            for (int j = 0; j < texture.width; j++)
            {
                texture.SetPixel(j, i, Color.clear);
            }
        }
        texture.Apply();
    }

    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            drawC = true;
        }

        if (Input.GetMouseButtonUp(0))
        {
            drawC = false;
        }

        if (drawC)
        {
            Vector2 localPoint;
            bool isLocaleSheet = RectTransformUtility.ScreenPointToLocalPointInRectangle(container, Input.mousePosition, null, out localPoint);

            if (!isLocaleSheet) return;
            int pixelX = (int)(localPoint.x * (texture.width / container.sizeDelta.x));
            int pixelY = (int)(localPoint.y * (texture.height / container.sizeDelta.y));

            Circle(pixelX, pixelY);
        }
    }

    public void Circle(int cx, int cy)
    {
        int xpx, xmx, xpy, xmy; // new x and y for 4 directions
        int r = CIRCLE_RADIUS;
        // Scans one quarter of the disc and mirrors each offset into four quadrants; for r = 10
        // and x = 6, maxy is ceil(sqrt(64)) = 8, so y runs from 0 to 8.
        for (int x = 0; x <= r; x++)
        {
            int maxy = (int)Mathf.Ceil(Mathf.Sqrt(r * r - x * x));
            for (int y = 0; y <= maxy; y++)
            {
                xpx = cx + x;
                xmx = cx - x;
                xpy = cy + y;
                xmy = cy - y;
                // The bounds are fixed at 128 to match the texture size made in Start.
                if ((xpx >= 0) && (xpx < 128) && (xpy >= 0) && (xpy < 128))
                    texture.SetPixel(xpx, xpy, Color.red);
                if ((xmx >= 0) && (xmx < 128) && (xpy >= 0) && (xpy < 128))
                    texture.SetPixel(xmx, xpy, Color.red);
                if ((xpx >= 0) && (xpx < 128) && (xmy >= 0) && (xmy < 128))
                    texture.SetPixel(xpx, xmy, Color.red);
                if ((xmx >= 0) && (xmx < 128) && (xmy >= 0) && (xmy < 128))
                    texture.SetPixel(xmx, xmy, Color.red);
            }
        }

        // SetPixel changes show only after Apply, so calling it once here uploads the whole disc
        // together.
        texture.Apply();
    }

    public void OnImageDiscovered()
    {
        for (int i = 0; i < texture.height; i++)
        {
            for (int j = 0; j < texture.width; j++)
            {
                texture.SetPixel(j, i, Color.red);
            }
        }

        texture.Apply();
    }

}
