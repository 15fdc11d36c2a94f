/*
 * Forwards eye, hair and skin RGB colours to every CustomColors in ColorizableObjects. If the
 * inspector leaves that list empty, Start fills it, so with an empty list any call made before
 * Start changes nothing.
 */
using System.Collections.Generic;
using UnityEngine;

public class CustomColorsController : MonoBehaviour
{
    public List<CustomColors> ColorizableObjects = new List<CustomColors>();

    public void SetEyeColor(float r, float g, float b)
    {
        foreach (CustomColors colors in this.ColorizableObjects)
        {
            colors.SetEyeColor(r, g, b);
        }
    }

    public void SetHairColor(float r, float g, float b)
    {
        foreach (CustomColors colors in this.ColorizableObjects)
        {
            colors.SetHairColor(r, g, b);
        }
    }

    public void SetSkinColor(float r, float g, float b)
    {
        foreach (CustomColors colors in this.ColorizableObjects)
        {
            colors.SetSkinColor(r, g, b);
        }
    }

    private void Start()
    {
        if (this.ColorizableObjects.Count == 0)
        {
            // GetComponentsInChildren includes this object itself and, by default, skips inactive
            // children.
            this.ColorizableObjects.AddRange(base.GetComponentsInChildren<CustomColors>());
        }
    }
}
