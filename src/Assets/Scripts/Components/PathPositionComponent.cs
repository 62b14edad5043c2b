/*
 * Tracks an entity's distance along a PathLine, plus the attach-path flag, its start and end
 * distances, its progress and its speed.
 */
using UnityEngine;

public class PathPositionComponent : IComponent
{
    public PathPositionComponent()
    {
    }

    public float Distance { get; set; }
    public PathLine path;
    public bool OnAttachPath;
    public float AttachStartDistance;
    public float AttachEndDistance;
    public float normAttachPath;
    public float attachSpeed;
}
