/*
 * Base for camera image effects: the _Material property builds a material from the assigned shader
 * on first access and keeps it for subclasses to render with.
 */
using UnityEngine;

[ExecuteInEditMode]
[RequireComponent(typeof(Camera))]
public class PostEffectBase : MonoBehaviour
{
    public Shader shader;

    private Material _material;

    public Material _Material
    {
        get
        {
            // A null result is not kept, so a missing or unsupported shader is tried again on
            // every access.
            if (_material == null)
            {
                _material = GenerateMaterial(shader);
            }
            return _material;
        }
    }

    protected Material GenerateMaterial(Shader shader)
    {
        if (shader == null)
        {
            return null;
        }
        if (!shader.isSupported)
        {
            return null;
        }

        var material = new Material(shader);
        material.hideFlags = HideFlags.DontSave;
        if (material)
        {
            return material;
        }
        return null;
    }

}
