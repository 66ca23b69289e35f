/*
 * Sets the render queue of every child renderer's material on Awake, and again each frame while
 * needUpdate is true.
 */
using UnityEngine;

public class RuntimeRenderQueue : MonoBehaviour
{
    public int renderQueue;
    public bool needUpdate;

    void Awake()
    {
        foreach (Renderer renderer in gameObject.GetComponentsInChildren<Renderer>())
            renderer.material.renderQueue = renderQueue;
    }
    void Update()
    {
        if (needUpdate)
            Awake();
    }
}
