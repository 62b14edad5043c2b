/*
 * Wraps a SpriteRenderer reference that the constructor sets.
 */
using UnityEngine;

public class SpriteRendererComponent : IComponent
{
    public SpriteRendererComponent(SpriteRenderer renderer)
    {
        Renderer = renderer;
    }

    public SpriteRenderer Renderer { get; set; }
}
