/*
 * Multiplies each vertex color by newColor once, at Awake, tinting this object's mesh.
 */
using UnityEngine;

public class TreeChangeColor : MonoBehaviour
{
    public Color newColor;
    private void Awake()
    {
        // Multiplying by white changes nothing, so the mesh copy and the loop are skipped.
        if(newColor != Color.white)
        {
            Mesh mesh = GetComponent<MeshFilter>().mesh;
            var vertices = mesh.vertices;
            var colors = mesh.colors;
            for (var i = 0; i < vertices.Length; i++)
                colors[i] *= newColor;
            mesh.colors = colors;
        }
    }
}
