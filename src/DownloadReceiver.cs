/// <summary> Receives the progress (0..1) of a product download. </summary>
public delegate void DownloadReceiver(string productIdentifier, float progress);
