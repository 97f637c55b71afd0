using UnityEngine;

/// <summary> Handler of the loaded asset bundles (Data.assetBundleHandler). </summary>
public class AssetBundleHandler : MonoBehaviour
{
    void Awake()
    {
        Data.assetBundleHandler = this;
    }

    /// <summary> Unloads all loaded bundles. No bundles are loaded in this build. </summary>
    public void ClearAllBundles()
    {
    }
}
