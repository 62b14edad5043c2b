using UnityEngine;

// The background's pixelation effect: on while enabled; ClearSplatMap wipes it (nothing here draws it).
public class Pixelator : MonoBehaviour
{
    public void ClearSplatMap()
    {
    }
}