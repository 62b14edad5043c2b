using UnityEngine;

// The background's pixelation effect: while enabled the pixelation spreads over the splat map; ClearSplatMap wipes it.
public class Pixelator : MonoBehaviour
{
    [SerializeField]
    private float splatSpeed = 1.0f;
    public  float splat;

    public void Update()
    {
        splat = Mathf.Min(1f, splat + splatSpeed * Time.deltaTime);
    }

    public void ClearSplatMap()
    {
        splat = 0f;
    }
}
