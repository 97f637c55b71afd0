using UnityEngine;

public class EventMenuTester : MonoBehaviour {
	public GameObject requesterPrefab;
	public EventMenuMain requester;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	void Action0()
	{
		print("ACTION NUMBER 00");
		Data.ChangeGameState (Data.overallGameState);
		requester.gameObject.SetActive (false);
	}
		void Action1()
	{
		print("ACTION NUMBER 01");
		Data.ChangeGameState (Data.overallGameState);
		requester.gameObject.SetActive (false);
	}
}
