using UnityEngine;

/// <summary> Infos about the render queues (Resources "GamePrefs/RQData"). </summary>
public class RenderQueueManagerData : ScriptableObject
{
}
