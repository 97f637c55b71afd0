/*
 * Gives an Android implementation of PlatformNativeManager in which rating, alerts, purchases,
 * downloads and restores do nothing or return fixed values. On Awake it assigns itself to
 * NativeManager.androidNativeManager before calling NativeManager.Init.
 */
using UnityEngine;

public class AndroidNativeManager : PlatformNativeManager {
	
	/// <summary>
	/// Returns a new empty array on each read, never null.
	/// </summary>
	public override string[] Data{		get { return new string[0]; }			}
	
	public void Awake ()
	{
		NativeManager.androidNativeManager = this;
		NativeManager.Init();
	}
	
	public override void StartRating(bool useInAppRating = true, bool useQuery = true, bool twoButtonsUse = false)
	{
		// Only logs; no rating prompt is shown.
		Debug.Log("Kein Rating on Android!");
	}
	
	/// <summary>
	/// Returns false without showing anything, and the receiver is never called.
	/// </summary>
	public override bool ShowAnAlert(string title = "Alert", string message = "An undefined alert received.", string[] buttonTitles = null, alertReplyReceiver _receiver = null)
	{
		Debug.Log("Kein Alert on Android!");
		return false;
	}
	
	/// <summary>
	/// The receiver is never called.
	/// </summary>
	public override void CheckConnection(ConnectionReceiver receiver)
	{
	}
	
	
	
	/// <summary>
	/// Returns null rather than an empty array, so callers that loop over the result must check for
	/// null.
	/// </summary>
	public override string[] GetInAppPurchaseIdentifiers()
	{
		return null;
	}
	
	
	
	/// <summary>
	/// Returns -1 for every identifier.
	/// </summary>
	public override int GetProductState(string productIdentifier)
	{
		return -1;
	}
	
	
	
	/// <summary>
	/// Returns an empty string, not a usable path.
	/// </summary>
	public override string GetDownloadPath ()
	{
		return string.Empty;
	}
	
	
	
	public override void ProductDataRequest(bool _replyInfo = false, DataReceiver _receiver = null)
	{
		
	}
	
	
	
	/// <summary>
	/// The purchase, restore and download requests below do nothing, and their start, progress and
	/// end receivers are never invoked.
	/// </summary>
	public override void PaymentRequest(string productIdentifier, DownloadStartReceiver startReceiver = null, DownloadReceiver progressReceiver = null, DownloadEndReceiver endReceiver = null)
	{
		
	}
	
	
	
	public override void PaymentRequest(int productIdentifierIndex, DownloadStartReceiver startReceiver = null, DownloadReceiver progressReceiver = null, DownloadEndReceiver endReceiver = null, bool identifierArray = true)
	{
		
	}
	
	
	
	public override void RestoreRequest(bool all = true, DownloadStartReceiver startReceiver = null, DownloadReceiver progressReceiver = null, DownloadEndReceiver endReceiver = null, string[] productIdentifiers = null)
	{
		
	}
	
	
	
	public override void DownloadRequest(string[] productIdentifiers, DownloadStartReceiver startReceiver = null, DownloadReceiver progressReceiver = null, DownloadEndReceiver endReceiver = null)
	{
		
	}
	
	
	
	/// <summary>
	/// Both overloads return false for any input.
	/// </summary>
	public override bool IsDownloadActive()
	{
		return false;
	}
	
	
	
	public override bool IsDownloadActive(string productIdentifier)
	{
		return false;
	}
	
	
	
	public override void SubscribeReceiver(DownloadStartReceiver startReceiver, DownloadReceiver stateReceiver, DownloadEndReceiver endReceiver)
	{
		
	}
	
	
	
	public override void UnsubscribeReceiver(DownloadStartReceiver startReceiver, DownloadReceiver stateReceiver, DownloadEndReceiver endReceiver)
	{
		
	}
	
	
	
	/// <summary>
	/// Returns true for every identifier, although nothing is deleted.
	/// </summary>
	public override bool DeleteProduct(string productIdentifier)
	{
		return true;
	}
	
	
	
	public override void StopTransactions ()
	{
		
	}
	
	
	
	public override void SetProductStateHard(string productIdentifier, int i)
	{
		
	}
}
