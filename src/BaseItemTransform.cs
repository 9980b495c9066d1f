/*
 * Bundles a position, scale and rotation; the constructor leaves all three at their all-zero
 * defaults.
 */
using UnityEngine;

public class BaseItemTransform
{
    public Vector3 position;
    public Vector3 scale;
    public Quaternion rotation;

    public BaseItemTransform()
    {

    }

}
