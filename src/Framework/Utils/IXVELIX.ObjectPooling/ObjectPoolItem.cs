/*
 * Links a pooled instance to its pool: Disable calls OnDisableCallback only while the object is
 * inactive, and automaticRelease chooses whether OnDisable or OnManualRelease triggers it.
 */
using System;
using UnityEngine;

public class ObjectPoolItem : MonoBehaviour
{


    public Action<ObjectPoolItem> OnDisableCallback;

    public bool automaticRelease;

    private void OnDisable()
    {
        if (automaticRelease)
        {
            Disable();
        }
    }

    public void OnManualRelease()
    {
        gameObject.SetActive(false);
        // With automaticRelease set, SetActive(false) above already ran Disable through OnDisable.
        if (!automaticRelease)
            Disable();
    }

    public void Disable()
    {
        if (OnDisableCallback != null)
        {
            if (!gameObject.activeInHierarchy)
            {
                OnDisableCallback(this);
            }
            else
            {
                Debug.LogWarning("Object " + this.gameObject.name + " is already release from the object pool");
            }
        }
    }
}
