/*
 * Lets the user paint red discs with the left mouse button onto a 128 by 128 texture shown in a
 * RawImage. Start clears the texture to transparent. While the button is held, Update maps the
 * pointer to texture pixels through this object's RectTransform each frame, and Circle paints and
 * uploads the disc. OnImageDiscovered fills the whole texture red.
 */
using UnityEngine;
using UnityEngine.UI;

public class draw : MonoBehaviour
{

    private RectTransform container;

    public RawImage img;

    Texture2D texture;

    bool drawC;
    Vector2 rf;

    Color[] pixels;

    int countPixel;
    int CIRCLE_RADIUS = 10;

    void Start()
    {
        container = GetComponent<RectTransform>();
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
            // With a null camera the point is mapped as for an overlay canvas. A true result only
            // means the point hit the rectangle's plane; pixels off the texture are dropped by
            // Circle's bounds checks.
            bool isLocaleSheet = RectTransformUtility.ScreenPointToLocalPointInRectangle(container, Input.mousePosition, null, out localPoint);

            if (!isLocaleSheet) return;
            // Local coordinates run from the pivot and are scaled by texture size over rect size:
            // a 256-wide rect puts x = 64 at pixel 32.
            int pixelX = (int)(localPoint.x * (texture.width / container.sizeDelta.x));
            int pixelY = (int)(localPoint.y * (texture.height / container.sizeDelta.y));

            Circle(pixelX, pixelY);
        }
    }

    public void Circle(int cx, int cy)
    {
        int xpx, xmx, xpy, xmy; // new x and y for 4 directions
        int r = CIRCLE_RADIUS;
        for (int x = 0; x <= r; x++)
        {
            int maxy = (int)Mathf.Ceil(Mathf.Sqrt(r * r - x * x));
            for (int y = 0; y <= maxy; y++)
            {
                xpx = cx + x;
                xmx = cx - x;
                xpy = cy + y;
                xmy = cy - y;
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
