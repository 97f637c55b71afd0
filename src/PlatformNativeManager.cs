/*
 * Declares what every platform manager has to provide: rating, alerts, a connection check, product
 * data, purchases by identifier or by index, restores, downloads, and their receivers.
 * NativeManager.platformNativeManager holds one of them. NativeFunctionsManager.ShowAlert forwards
 * its title, message, button titles and receiver to ShowAnAlert and returns the result. Download
 * progress can be handed to receivers on each call, or to receivers added with SubscribeReceiver
 * and removed with UnsubscribeReceiver.
 */
using UnityEngine;

/// <summary>
/// Base of the platform managers (rating, alerts, connection, in-app purchases and downloads of the store).
/// A platform manager registers itself with the NativeManager.
/// </summary>
public abstract class PlatformNativeManager : MonoBehaviour
{
    /// <summary>
    /// Inside this class and its subclasses the simple name Data means this property, so the global
    /// Data class has to be written as global::Data there.
    /// </summary>
    public abstract string[] Data { get; }

    public abstract void StartRating(bool useInAppRating = true, bool useQuery = true, bool twoButtonsUse = false);

    /// <summary>
    /// A call with no arguments gets the default title and message and a null list of button
    /// titles; the bool result is what ShowAlert passes on.
    /// </summary>
    public abstract bool ShowAnAlert(string title = "Alert", string message = "An undefined alert received.", string[] buttonTitles = null, alertReplyReceiver _receiver = null);

    public abstract void CheckConnection(ConnectionReceiver receiver);

    public abstract string[] GetInAppPurchaseIdentifiers();

    public abstract int GetProductState(string productIdentifier);

    public abstract string GetDownloadPath();

    public abstract void ProductDataRequest(bool _replyInfo = false, DataReceiver _receiver = null);

    public abstract void PaymentRequest(string productIdentifier, DownloadStartReceiver startReceiver = null, DownloadReceiver progressReceiver = null, DownloadEndReceiver endReceiver = null);

    /// <summary>
    /// The product is named by a number instead of an identifier string.
    /// </summary>
    public abstract void PaymentRequest(int productIdentifierIndex, DownloadStartReceiver startReceiver = null, DownloadReceiver progressReceiver = null, DownloadEndReceiver endReceiver = null, bool identifierArray = true);

    public abstract void RestoreRequest(bool all = true, DownloadStartReceiver startReceiver = null, DownloadReceiver progressReceiver = null, DownloadEndReceiver endReceiver = null, string[] productIdentifiers = null);

    public abstract void DownloadRequest(string[] productIdentifiers, DownloadStartReceiver startReceiver = null, DownloadReceiver progressReceiver = null, DownloadEndReceiver endReceiver = null);

    public abstract bool IsDownloadActive();

    /// <summary>
    /// Asks about one product, while the overload without arguments has no product to name.
    /// </summary>
    public abstract bool IsDownloadActive(string productIdentifier);

    public abstract void SubscribeReceiver(DownloadStartReceiver startReceiver, DownloadReceiver stateReceiver, DownloadEndReceiver endReceiver);

    public abstract void UnsubscribeReceiver(DownloadStartReceiver startReceiver, DownloadReceiver stateReceiver, DownloadEndReceiver endReceiver);

    public abstract bool DeleteProduct(string productIdentifier);

    public abstract void StopTransactions();

    public abstract void SetProductStateHard(string productIdentifier, int i);
}
