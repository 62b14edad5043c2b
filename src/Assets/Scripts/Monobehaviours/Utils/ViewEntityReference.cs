/*
 * Component whose only content is a public Entity reference.
 */
using UnityEngine;

public class ViewEntityReference : MonoBehaviour
{
    public Entity entity;
}
