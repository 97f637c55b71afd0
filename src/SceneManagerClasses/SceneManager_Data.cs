namespace SceneManagerClasses
{
    /// <summary> Scene data of a ScrollCamera; declared there, not used. </summary>
    public class SceneManager_Data
    {
    }
}
