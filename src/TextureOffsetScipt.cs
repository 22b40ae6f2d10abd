/*
 * Scrolls the renderer's main texture by adding xspeed and zspeed per second to its offsets each
 * frame, wrapping them with % 1.
 */
using UnityEngine;

public class TextureOffsetScipt : MonoBehaviour
{
    [SerializeField]
    private float xspeed;
    [SerializeField]
    private float zspeed;

    private Material mat;

    public float xoffset;
    public float zoffset;

    void Awake()
    {
        mat = GetComponent<Renderer>().material;
    }

    void Update()
    {
        xoffset += xspeed * Time.deltaTime;
        zoffset += zspeed * Time.deltaTime;

        // C# % keeps the sign, so -1.3 becomes -0.3.
        xoffset %= 1.0f;
        zoffset %= 1.0f;

        mat.SetTextureOffset("_MainTex", new Vector2(xoffset, zoffset));
    }
}
