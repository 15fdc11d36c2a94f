using UnityEngine;

/// <summary>
/// A character part whose eye, hair and skin materials take the colours given.
/// </summary>
public class CustomColors : MonoBehaviour
{
    public Material Eye;
    public Material Hair;
    public Material Skin;

    public void SetEyeColor(float r, float g, float b)
    {
        Eye.color = new Color(r, g, b);
    }

    public void SetHairColor(float r, float g, float b)
    {
        Hair.color = new Color(r, g, b);
    }

    public void SetSkinColor(float r, float g, float b)
    {
        Skin.color = new Color(r, g, b);
    }
}
