/*
 * Sets each configured material's render queue from serialized settings; Awake applies them once
 * via Refresh, which can be called again after settings change.
 */
using UnityEngine;

[System.Serializable]
public class RenderQueueManager : Manager
{
    public RenderQueueSettings[] settings;

    public RenderQueueManager() { }

    public virtual void Awake()
    {
        this.Refresh();
    }

    public virtual void Refresh()
    {
        // The settings array and each entry's material must be non-null, or this loop throws.
        for (int i = 0; i < settings.Length; i++)
        {
            settings[i].material.renderQueue = settings[i].queue;
        }
    }
}

[System.Serializable]
public class RenderQueueSettings
{
    public Material material;
    public int queue;

    public RenderQueueSettings() { }
}
