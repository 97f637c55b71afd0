/// <summary> Receives the index of the button the player chose in a native alert. </summary>
public delegate void alertReplyReceiver(string answer);
