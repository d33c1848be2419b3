/*
 * Plays the anchor's named animation backward at start, unless its animation is already playing.
 */
using UnityEngine;

public class SceneAnimationLoader : MonoBehaviour
{
    public GameObject UiAnchor = null;
    public string AnchorAni;

    void Start()
    {
        
        if(!UiAnchor.animation.isPlaying)
        {
            UiAnchor.animation[AnchorAni].speed = -1.0f;
            // Negative speed plus starting at the clip's length rewinds it toward frame zero.
            UiAnchor.animation[AnchorAni].time = UiAnchor.animation[AnchorAni].length;
            UiAnchor.animation.Play(AnchorAni);
        }
    }

}
