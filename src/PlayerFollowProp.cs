/*
 * Aims this object every LateUpdate at one chosen part of Data.Player, caching that part's
 * transform and looking it up again whenever Data.Player refers to a different object.
 */
using UnityEngine;

[AddComponentMenu("Normal/Cameras/Player Follow")]
public class PlayerFollowProp : MonoBehaviour
{
    public enum PlayerPart { MainObject, Head, Root }
    public PlayerPart followPart;
    public bool isActive = true;

    GameObject player;
    Transform followObj;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    void LateUpdate()
    {
        // The cached player starts unset, so the first frame with a player runs Initialize; a
        // later followPart change takes effect only when the player object changes.
        if(player!=Data.Player)
        {
            Initialize();
        }
        if(isActive)
        {
            gameObject.transform.LookAt(followObj);
        }
    }

    void Initialize()
    {
        player = Data.Player;
        switch (followPart)
        {
            case PlayerPart.MainObject: followObj = Data.Player.transform; break;
            // Head and Root need a CharacterSetup or CharacterBehavior component on the player to
            // find the bone.
            case PlayerPart.Head: followObj = Data.Player.GetComponent<CharacterSetup>().HeadBone.transform; break;
            case PlayerPart.Root: followObj = Data.Player.GetComponent<CharacterBehavior>().skeletonRoot.transform; break;
        }
    }
}
