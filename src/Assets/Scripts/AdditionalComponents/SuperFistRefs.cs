/*
 * MonoBehaviour whose Start and Update callbacks have empty bodies; it holds no fields.
 */
using UnityEngine;

public class SuperFistRefs : MonoBehaviour 
{
    void Start() 
    {

    }

    void Update() 
    {

    }
}
