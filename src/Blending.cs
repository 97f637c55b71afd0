using UnityEngine;

/// <summary> Full screen blend: fades to a colour and back (screenplay blend(time[,text|,r,g,b])), holds while a scene loads. </summary>
[AddComponentMenu("Main/Blending")]
public class Blending : MonoBehaviour
{
    /// <summary> Full screen plane with a GUITexture </summary>
    public GameObject plane;
    /// <summary> Object with the GUIText shown on the blend </summary>
    public GameObject text;
    public Color defaultColor = Color.black;
    /// <summary> True while the screen is blended (or blends). </summary>
    public bool isActive = false;

    private enum Phase { Off, ToColor, Hold, FromColor }
    private Phase phase = Phase.Off;
    private Color blendColor;
    /// <summary> Time of a whole blend: half to the colour, half back. </summary>
    private float blendTime = 1f;
    private float timer = 0f;

    void Awake()
    {
        Data.blend = this;
    }

    void Update()
    {
        if (phase == Phase.Off)
        {
            return;
        }
        // while a scene loads the screen stays blended
        if (Data.gameState == Data.GameState.Loading && phase != Phase.Hold)
        {
            phase = Phase.Hold;
            SetAlpha(1f);
        }

        switch (phase)
        {
            case Phase.ToColor:
                timer += Time.deltaTime;
                SetAlpha(timer / (blendTime * 0.5f));
                if (timer >= blendTime * 0.5f)
                {
                    timer = 0f;
                    phase = Phase.FromColor;
                }
                break;
            case Phase.FromColor:
                timer += Time.deltaTime;
                SetAlpha(1f - timer / (blendTime * 0.5f));
                if (timer >= blendTime * 0.5f)
                {
                    Hide();
                }
                break;
        }
    }

    public void startBlend(float time)
    {
        startBlend(time, string.Empty, defaultColor);
    }

    public void startBlend(float time, string blendText)
    {
        startBlend(time, blendText, defaultColor);
    }

    public void startBlend(float time, string blendText, Color color)
    {
        blendTime = time;
        blendColor = color;
        timer = 0f;
        phase = Phase.ToColor;
        isActive = true;
        plane.SetActive(true);
        SetAlpha(0f);
        if (text)
        {
            text.SetActive(true);
            text.GetComponent<GUIText>().text = blendText;
        }
    }

    /// <summary> Blends the screen at once until Hide or the end of a scene load. </summary>
    public void Show()
    {
        blendColor = defaultColor;
        phase = Phase.Hold;
        isActive = true;
        plane.SetActive(true);
        SetAlpha(1f);
    }

    public void Hide()
    {
        phase = Phase.Off;
        isActive = false;
        timer = 0f;
        plane.SetActive(false);
        if (text)
        {
            text.GetComponent<GUIText>().text = string.Empty;
            text.SetActive(false);
        }
    }

    /// <summary> Called by the SceneLoader when the new scene is set up: blends back. </summary>
    public void EndBlendOnScreenLoad()
    {
        if (isActive)
        {
            timer = 0f;
            phase = Phase.FromColor;
        }
    }

    private void SetAlpha(float alpha)
    {
        plane.GetComponent<GUITexture>().color = new Color(blendColor.r, blendColor.g, blendColor.b, Mathf.Clamp01(alpha));
    }
}
