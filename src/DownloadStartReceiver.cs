/// <summary> Receives the start of a product download. </summary>
public delegate void DownloadStartReceiver(string productIdentifier);
