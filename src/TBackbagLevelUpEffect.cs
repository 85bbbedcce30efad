/*
 * Plays a one-shot level-up sprite. Awake hides it, and Start shows it, bounces it 20 units up and
 * fades its alpha linearly to zero. When the fade completes, the sprite's GameObject is destroyed.
 */
using Holoville.HOTween;
using System;
using UnityEngine;

public class TBackbagLevelUpEffect : MonoBehaviour
{
    public UISprite m_Sprite;

    private void Awake()
    {
        this.m_Sprite.alpha = 0f;
    }

    private void Start()
    {
        this.m_Sprite.alpha = 1f;
        TCoreTools.LocalPositionTo(this.m_Sprite.transform, this.m_Sprite.transform.localPosition + new Vector3(0f, 20f, 0f), 0.75f, EaseType.EaseOutBounce, 0f, TweenLoopType.None, true,
        null);
        TCoreTools.BlendingToZero(this.m_Sprite, "alpha", 0.5f, EaseType.Linear, 0.25f, TweenLoopType.None, true,
        () =>
        {
            this.Finish();
        });
    }

    protected void Finish()
    {
        UnityEngine.Object.Destroy(base.gameObject);
    }
}
