/*
 * Holds named groups of audio clips, each name mapping to an array.
 */
using System.Collections.Generic;
using UnityEngine;

public class AudioComponent : IComponent
{
    public Dictionary<string, AudioClip[]> audioGroups;
}
