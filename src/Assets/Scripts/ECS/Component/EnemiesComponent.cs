/*
 * Holds a list of enemy identifiers stored as strings, starting empty.
 */
using UnityEngine;
using System.Collections.Generic;

public class EnemiesComponent : IComponent
{
    public List<string> enemies = new List<string>();
}
