/*
 * Unity component holding the colour used for an enemy's pixel blood, inherited by each enemy
 * reference class.
 */
using UnityEngine;

public class BaseEnemyRef : MonoBehaviour
{
    public Color pixelBloodColor;
}
