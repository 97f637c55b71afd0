/*
 * Moves this object in hops across the scene and carries a player object along once it has
 * boarded. A click on one of four arrow colliders sets mode 1–4. The same Update then raycasts
 * that way with Scan, sets target just short of whatever was hit, and resets mode to 0, while
 * MoveTowards advances toward target every frame. Mode -1, set through SetMode, glides the player
 * onto panel, parents it there and sets link to 1. Mode -2 follows arrival after a hop whose scan
 * hit an object named "Target"; it moves the player to targetPanel and unparents it. Save and Load
 * keep both positions and link in PlayerPrefs.
 */
using UnityEngine;

public class Main : MonoBehaviour
{
  /// <summary>
  /// Gap left between this object and the hit object when a target is set, and also the minimum hit
  /// distance Scan accepts.
  /// </summary>
  public float distance = 1.0f;
  public float speed = 10.0f;
  
  public GameObject arrowForward;
  public GameObject arrowBack;
  public GameObject arrowLeft;
  public GameObject arrowRight;
  
  public GameObject player;
  public GameObject panel;
  public GameObject targetPanel;
  
  /// <summary>
  /// Height above panel or targetPanel that the player is moved to.
  /// </summary>
  public float playerOffset = 1.2f;
  
  /// <summary>
  /// 0 means idle, 1–4 are forward, back, left and right hops, -1 is boarding and -2 is leaving.
  /// </summary>
  int mode;
  
  RaycastHit hit;
  Vector3 dir;
  Ray ray;
  GameObject ret;
  /// <summary>
  /// Keeps the result of the last hop's scan until arrival, because ret is overwritten by the
  /// arrow-refresh scans every frame.
  /// </summary>
  GameObject retWin;
  Vector3 target;
  Vector3 playerTarget;
  
  /// <summary>
  /// 1 while the player is parented to panel; only then are arrows scanned and the win checked.
  /// </summary>
  int link;

	void Start () 
  {
	  // Starting target at the current position keeps MoveTowards still until a hop is chosen.
	  target = transform. position;
	}
	
	void Update () 
  {
    if (Input.GetMouseButtonDown (0))
    {
      ray = Camera.main.ScreenPointToRay (Input.mousePosition);
      
      // Hits on anything other than the four arrow names leave mode unchanged.
      if (Physics.Raycast(ray, out hit, 10000f))
      {
        if (hit.collider.gameObject.name == "ArrowForward")
        {
          mode = 1;
        }
        else if (hit.collider.gameObject.name == "ArrowBack")
        {
          mode = 2;
        }
        else if (hit.collider.gameObject.name == "ArrowLeft")
        {
          mode = 3;
        }
        else if (hit.collider.gameObject.name == "ArrowRight")
        {
          mode = 4;
        }
      }
    }
    
    if (mode == 1)
    {
      // The ray follows this object's local forward, but the offset is taken off the hit object's
      // world z: a hit at (3,0,8) with distance 1 gives target (3,0,7).
      retWin = ret = Scan (transform.TransformDirection (Vector3.forward), arrowForward);
      
      if (ret != null)
      {
        target = new Vector3 (ret.transform. position.x, ret.transform. position.y, ret.transform. position.z - distance);
      }
      
      // Resetting here makes each click fire a single scan and a single target change.
      mode = 0;
    }
    else if (mode == 2)
    {
      retWin = ret = Scan (transform.TransformDirection (Vector3.back), arrowBack);
      
      if (ret != null)
      {
        target = new Vector3 (ret.transform. position.x, ret.transform. position.y, ret.transform. position.z + distance);
      }
      
      mode = 0;
    }
    else if (mode == 3)
    {
      retWin = ret = Scan (transform.TransformDirection (Vector3.left), arrowLeft);
      
      if (ret != null)
      {
        // A left hop stops distance units on the +x side of the hit object, so it does not overlap
        // it.
        target = new Vector3 (ret.transform. position.x + distance, ret.transform. position.y, ret.transform. position.z);
      }
      
      mode = 0;
    }
    else if (mode == 4)
    {
      retWin = ret = Scan (transform.TransformDirection (Vector3.right), arrowRight);
      
      if (ret != null)
      {
        target = new Vector3 (ret.transform. position.x - distance, ret.transform. position.y, ret.transform. position.z);
      }
      
      mode = 0;
    }
    
    
    // Exact equality works because MoveTowards returns target itself once the remaining gap fits
    // in one step. While linked and resting, each Scan shows or hides its own arrow, and the
    // returned objects are discarded.
    if (transform.position == target && link == 1)
    {
      ret = Scan (transform.TransformDirection (Vector3.forward), arrowForward);
      ret = Scan (transform.TransformDirection (Vector3.back), arrowBack);
      ret = Scan (transform.TransformDirection (Vector3.left), arrowLeft);
      ret = Scan (transform.TransformDirection (Vector3.right), arrowRight);
      
      // Clearing retWin makes the win fire once per arrival; mode -2 then starts the player's move
      // to targetPanel.
      if(retWin != null && retWin.name == "Target")
      {
        retWin = null;
        mode = -2;
        
        print ("win");
      }
    }
    else
    {
      // Arrows stay hidden while this object is moving or the player is not linked.
      arrowForward.GetComponent <Renderer>().enabled = false;
      arrowBack.GetComponent <Renderer>().enabled = false;
      arrowLeft.GetComponent <Renderer>().enabled = false;
      arrowRight.GetComponent <Renderer>().enabled = false;
    }
    
    transform.position = Vector3.MoveTowards (transform.position, target, speed * Time.deltaTime);
    
    //con player to ferry
    
    if (mode == -1)
    {
      // The comparison uses playerTarget from an earlier frame, so arrival is seen on the frame
      // after the player reaches it; parenting makes the player ride along with later hops.
      if (player.transform.position == playerTarget)
      {
        player.transform. parent = panel.transform;
        link = 1;
        mode = 0;
      }
      else
      {
        playerTarget = new Vector3 (panel.transform. position.x, panel.transform.position.y + playerOffset, panel.transform. position.z);
        player.transform.position = Vector3.MoveTowards (player.transform.position, playerTarget, speed * Time.deltaTime);
      }
    }
    else if (mode == -2)
    {
      if (player.transform.position == playerTarget)
      {
        // Unparenting leaves the player at targetPanel, and link 0 stops arrow scanning and win
        // checks.
        player.transform. parent = null;
        link = 0;
        mode = 0;
      }
      else
      {
        playerTarget = new Vector3(targetPanel.transform. position.x, targetPanel.transform.position.y + playerOffset, targetPanel.transform.position.z);
        player.transform.position = Vector3.MoveTowards (player.transform.position, playerTarget, speed * Time.deltaTime);
      }
    }
	}
  
  /// <summary>
  /// Raycasts up to 100 units from this object and returns the hit object only when it is not named
  /// "Border" and lies farther than distance, showing the arrow; otherwise it hides the arrow and
  /// returns null. On no hit at all the arrow is left as it was. It also overwrites the shared hit
  /// field.
  /// </summary>
  GameObject Scan (Vector3 dir, GameObject arrow)
  {
    GameObject found = null;
    dir *= 10;
    
    if (Physics.Raycast (transform.position, dir, out hit, 100.0f))
    {
      if (hit.collider.gameObject.name != "Border" && hit.distance > distance)
      {
        arrow.GetComponent <Renderer>().enabled = true;
        found = hit.collider.gameObject;
        Debug.DrawRay (transform.position, dir, Color.red);
      }
      else
      {
        arrow.GetComponent <Renderer>().enabled = false;
      }
    }
    
    return found;
  }
  
  public void SetMode (int newMode)
  {
    mode = newMode;
  }
  
  public void Save ()
  {
    PlayerPrefs.SetFloat ("PlayerPosX", player.transform.position.x);
    PlayerPrefs.SetFloat ("PlayerPosY", player.transform.position.y);
    PlayerPrefs.SetFloat ("PlayerPosZ", player.transform.position.z);
    
    PlayerPrefs.SetFloat ("FerryPosX", transform.position.x);
    PlayerPrefs.SetFloat ("FerryPosY", transform.position.y);
    PlayerPrefs.SetFloat ("FerryPosZ", transform.position.z);
    
    PlayerPrefs.SetInt ("Link", link);
  }
  
  public void Load ()
  {
    // PlayerPosX is taken as the sign that a save exists; the other keys are read without
    // checking.
    if (PlayerPrefs.HasKey ("PlayerPosX"))
    {
      float playerX = PlayerPrefs.GetFloat ("PlayerPosX");
      float playerY = PlayerPrefs.GetFloat ("PlayerPosY");
      float playerZ = PlayerPrefs.GetFloat ("PlayerPosZ");
      
      player.transform.position = new Vector3 (playerX, playerY, playerZ);
      
      float ferryX = PlayerPrefs.GetFloat ("FerryPosX");
      float ferryY = PlayerPrefs.GetFloat ("FerryPosY");
      float ferryZ = PlayerPrefs.GetFloat ("FerryPosZ");
      
      transform.position = new Vector3(ferryX, ferryY, ferryZ);
      
      // Resetting both targets to the loaded spot stops any movement left over from before the
      // load.
      target = transform.position;
      playerTarget = new Vector3 (transform.position.x, transform.position.y + playerOffset, transform.position.z);
      
      link = PlayerPrefs.GetInt ("Link");
      
      // A linked player is placed playerOffset above this object's loaded position and parented to
      // panel again.
      if (link == 1)
      {
        player.transform.position = new Vector3 (transform.position.x, transform.position.y + playerOffset, transform.position.z);
        player.transform.parent = panel.transform;
      }
    }
  }
}
