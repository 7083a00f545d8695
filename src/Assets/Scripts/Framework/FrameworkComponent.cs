/*
 * Base component whose Update calls UpdateInput while enabled and then UpdateComponent, and
 * subclasses override either hook.
 */
using UnityEngine;

[AddComponentMenu("Framework/FrameworkComponent")]
public class FrameworkComponent : MonoBehaviour
{
    void Update()
    {
        if (enabled)
        {
            UpdateInput();
        }

        UpdateComponent();
    }

    protected virtual void UpdateInput()
    {
    }

    protected virtual void UpdateComponent()
    {
    }
}
