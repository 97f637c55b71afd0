// Stand-in for the Standard Assets image effects: scripts on a camera that are only switched on and off.
using UnityEngine;

public class ColorCorrectionCurves : MonoBehaviour { }

public class BloomAndLensFlares : MonoBehaviour { }

public class GlobalFog : MonoBehaviour { }

public class AntialiasingAsPostEffect : MonoBehaviour { }

public class ScreenOverlay : MonoBehaviour { }
