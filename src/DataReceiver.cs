/// <summary> Receives the product data of the store. </summary>
public delegate void DataReceiver(string[] data);
