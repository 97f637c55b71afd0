/// <summary> Receives the end of a product download. </summary>
public delegate void DownloadEndReceiver(string productIdentifier, bool success);
