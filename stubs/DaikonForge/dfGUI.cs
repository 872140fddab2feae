// Stand-in for the Daikon Forge GUI library (dfGUI): the controls and the tween that the scripts
// set. They hold their state and draw nothing; a tween is playing from Play() on.
using UnityEngine;

public class dfLabel : MonoBehaviour
{
    public string Text { get; set; }
    public float TextScale { get; set; } = 1f;
}

public class dfSprite : MonoBehaviour
{
    public string SpriteName { get; set; }
}

public class dfButton : MonoBehaviour
{
    public Color NormalBackgroundColor { get; set; }
}

public class dfTweenVector3 : MonoBehaviour
{
    public bool IsPlaying { get; private set; }

    public void Play()
    {
        IsPlaying = true;
    }
}
