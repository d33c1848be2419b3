using UnityEngine;

/// <summary>
/// Sits on a monster model and plays the animation named after its state. When a state's motion
/// ends the model is destroyed if stateEndDestory is set, or else goes back to Idle_battle if
/// IdleStateChange is set; otherwise it stays in that state.
/// </summary>
public class SetMonsterValue : MonoBehaviour
{
    public MonAniState state = MonAniState.Idle_normal;
    public bool IdleStateChange = false;
    public bool stateEndDestory = false;

    MonAniState playState;
    bool isPlay = false;

    void Update()
    {
        if (!isPlay || playState != state)
        {
            playState = state;
            isPlay = true;
            if (animation != null)
            {
                animation.Play(state.ToString());
            }
            return;
        }

        // A model without an Animation has no motion to wait for.
        if (animation != null && animation.isPlaying)
        {
            return;
        }

        if (stateEndDestory)
        {
            Destroy(gameObject);
        }
        else if (IdleStateChange && state != MonAniState.Idle_battle && state != MonAniState.Idle_normal)
        {
            state = MonAniState.Idle_battle;
        }
    }
}
