/*
 * Scrolls a renderer's main texture sideways over time, keeping its original Y offset, and puts
 * the saved offset back when disabled.
 */
using UnityEngine;

public class OffsetScroller : MonoBehaviour
{
    public float scrollSpeed;
    Vector2 savedOffset;
    Renderer render;

    public int sortingOrder;
    public bool IsFull = true;
   
    void Start()
    {
        render = GetComponent<Renderer>();
        savedOffset = render.sharedMaterial.GetTextureOffset("_MainTex");
        render.sortingOrder = sortingOrder;
    }

    void Update()
    {
        // Repeat wraps into [0, 1): speed 0.1 at 12 seconds gives 1.2, which becomes 0.2. Since
        // sharedMaterial is used, every renderer with this material scrolls too.
        float x = Mathf.Repeat(Time.time * scrollSpeed, 1);
        Vector2 offset = new Vector2(x, savedOffset.y);
        render.sharedMaterial.SetTextureOffset("_MainTex", offset);
    }

    void OnDisable()
    {
        render.sharedMaterial.SetTextureOffset("_MainTex", savedOffset);
    }
}
