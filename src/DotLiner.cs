/*
 * Draws one dotted segment between two 2D points with the attached LineRenderer, which stays
 * hidden until StartDraw is called. The texture repeats along the line, and its x scale is set to
 * the segment length so the dots keep their spacing. For example, a 4-unit line tiles the texture
 * 4 times.
 */
using UnityEngine;

[RequireComponent(typeof(LineRenderer))]
public class DotLiner : MonoBehaviour
{

    private LineRenderer lineRender;
    private Renderer renderer;

    Vector2 posStart;
    Vector2 posEnd;

    void Awake()
    {
        lineRender = GetComponent<LineRenderer>();
        renderer = GetComponent<Renderer>();

        lineRender.positionCount = 2;

        lineRender.enabled = false;
    }

    public void StartDraw(Vector2 _start, Vector2 _end)
    {
        posStart = _start;
        posEnd = _end;

        DrawLine();
    }

    public void StopDraw()
    {
        lineRender.enabled = false;
    }

    void DrawLine()
    {
        lineRender.enabled = true;

        lineRender.SetPosition(0, posStart);
        lineRender.SetPosition(1, posEnd);

        renderer.material.mainTextureScale = new Vector2(Vector2.Distance(posStart, posEnd), 1f);
        renderer.sortingOrder = 3;
        renderer.material.mainTexture.wrapMode = TextureWrapMode.Repeat;
    }
}
