/// <summary> Receives whether a connection to the store could be made. </summary>
public delegate void ConnectionReceiver(bool connected);
