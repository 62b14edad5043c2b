/*
 * Unity component holding the sprite renderer that draws a pickup, inherited by pickup reference
 * classes.
 */
using UnityEngine;

public class BasePickupRef : MonoBehaviour
{
    public SpriteRenderer primaryRender;
}
