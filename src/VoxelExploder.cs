/*
 * Turns mesh renderers into loose cubes: Explode bins each triangle's centroid into grid cells
 * voxelScale mesh units wide, colours each cell from the texture at the triangle's mean UV, then
 * places pooled cubes at a random subset of cells. The cell map is static and cleared per
 * renderer, so calls must not overlap. TimedDeath destroys its GameObject a set number of seconds
 * after Start.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

public class TimedDeath : MonoBehaviour
{
    public float time = 10f;

    void Start()
    {
        Destroy(gameObject, time);
    }
}

public class VoxelExploder : MonoBehaviour
{
    static float voxelScale = 2f;
    static Dictionary<Vector3Int, Color> voxels = new Dictionary<Vector3Int, Color>();
    static MaterialPropertyBlock block;

    public static void Explode(GameObject obj, List<GameObject> cubeList = null)
    {
        MeshRenderer[] renderers = obj.GetComponentsInChildren<MeshRenderer>();

        foreach (MeshRenderer renderer in renderers)
        {
            Explode(renderer, cubeList);
        }
    }

    public static void Explode(MeshRenderer meshRenderer, List<GameObject> cubeList)
    {
        voxels.Clear();
        Mesh targetMesh = meshRenderer.GetComponent<MeshFilter>().sharedMesh;

        Vector3[] vertices = targetMesh.vertices;
        int[] triangles = targetMesh.triangles;
        Vector2[] uv = targetMesh.uv;
        Vector3[] normals = targetMesh.normals;

        Texture2D texture = meshRenderer.sharedMaterial.mainTexture as Texture2D;

        Vector3 offset = targetMesh.bounds.min;

        for (int i = 0; i < triangles.Length; i += 3)
        {
            int i0 = triangles[i];
            int i1 = triangles[i + 1];
            int i2 = triangles[i + 2];

            Vector3 triMiddle = (vertices[i0] + vertices[i1] + vertices[i2]) / 3;
            // Shifts half a cell against the first vertex's normal before flooring; e.g. centroid
            // (5,3,1) with zero offset and normal (0,0,1) gives (2.5,1.5,0), cell (2,1,0).
            Vector3 voxelPosition = (triMiddle - offset) / voxelScale - normals[i0] / 2;

            Vector2 uvMiddle = (uv[i0] + uv[i1] + uv[i2]) / 3;
            Color color = texture.GetPixelBilinear(uvMiddle.x, uvMiddle.y);

            // Triangles landing in the same cell overwrite it, so the last one's colour wins.
            voxels[Vector3Int.FloorToInt(voxelPosition)] = color;
        }

        foreach (KeyValuePair<Vector3Int, Color> pair in voxels)
        {
            // Keeps each cell with chance 100/count: 400 cells give about 100 cubes, while 100 or
            // fewer cells keep all.
            if (Random.value > 100f / voxels.Count)
                continue;

            GameObject cube = CubePool.instance.GetCube(meshRenderer.transform.lossyScale * voxelScale, pair.Value);

            // Converts the cell centre back to mesh space, then to world space.
            cube.transform.position = meshRenderer.transform.TransformPoint((pair.Key + Vector3.one * 0.5f) * voxelScale + offset);
            cube.transform.rotation = meshRenderer.transform.rotation;

            Rigidbody rigidbody = cube.GetComponent<Rigidbody>();
            rigidbody.velocity = Vector3.zero;
            rigidbody.angularVelocity = Vector3.zero;

            if (cubeList != null)
                cubeList.Add(cube);
        }
    }
}
