/*
 * Each frame writes this object's position, and the camera size divided by 550 and scaled by
 * cloneFadeScalar, into every listed clone material.
 */
using UnityEngine;

public class cloneShaderScript : MonoBehaviour
{
    public static float cloneFadeScalar = 1;
    [SerializeField]
    private Material[] cloneShaders;

    private void Update()
    {

        foreach (var cloneShader in cloneShaders)
        {
            cloneShader.SetVector("_PlayerPos", transform.position);
            cloneShader.SetFloat("_CamSize", (Camera.main.orthographicSize / 550) * cloneFadeScalar);

        }
    }
}
