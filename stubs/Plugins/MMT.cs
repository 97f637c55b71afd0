// Stand-in for the Mobile Movie Texture plug-in (namespace MMT): src holds the type only.
using UnityEngine;

namespace MMT
{
    public class MobileMovieTexture : MonoBehaviour { }
}
