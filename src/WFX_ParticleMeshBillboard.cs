using UnityEngine;

// This script adjusts a mesh as it gets rendered to always face a camera
// Good for some particles, such as smoke

// It must be attached to a particle system's GameObject that is set to use Meshes (and optionally use emitter mesh particles)

[RequireComponent(typeof(ParticleSystemRenderer))]
public class WFX_ParticleMeshBillboard : MonoBehaviour
{
    Mesh mesh;
    Vector3[] vertices;
    Vector3[] rvertices;

    // Use this for initialization
    private void Awake()
    {
        // Works on a copy of the renderer's mesh, so rewriting vertices never alters the shared
        // mesh asset.
        mesh = Instantiate(this.GetComponent<ParticleSystemRenderer>().mesh);
        this.GetComponent<ParticleSystemRenderer>().mesh = mesh;

        // Save vertices and rvertices so it doesn't GC
        vertices = new Vector3[mesh.vertices.Length];
        // Keeps the original, unrotated positions. Each frame rotates from these, not from the
        // previous frame's result.
        for (int i = 0; i < vertices.Length; i++)
        {
            vertices[i] = mesh.vertices[i];
        }
        rvertices = new Vector3[vertices.Length];
    }

    // This should be executed when the object is rendered (which is internally triggered by OnWillRenderObject
    private void OnWillRenderObject()
    {
        // Nothing to do without the copied mesh or a camera currently rendering.
        if (mesh == null || Camera.current == null) { return; }

        // q turns the mesh to face the camera. inv then cancels this object's own rotation,
        // because the vertices are in its local space.
        Quaternion q = Quaternion.LookRotation(Camera.current.transform.forward, Camera.current.transform.up);
        Quaternion inv = Quaternion.Inverse(this.transform.rotation);
        for (int i = 0; i < rvertices.Length; i++)
        {
            rvertices[i] = q * vertices[i];
            rvertices[i] = inv * rvertices[i];
        }

        mesh.vertices = rvertices;
    }

    // The copied mesh is this object's own, so it goes with it.
    private void OnDestroy()
    {
        Destroy(mesh);
    }
}
