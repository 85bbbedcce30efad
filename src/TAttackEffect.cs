// A pooled attack trail: flies along its route to the target, shows its burst there, deals the member's hit to the enemy, and goes inactive, which frees its pool slot.
using UnityEngine;

public class TAttackEffect : MonoBehaviour
{
    // The flight takes 1 / FLY_SPEED seconds.
    protected const float FLY_SPEED = 2.0f;

    public GameObject m_SubEffect;

    protected TIEffectRoute m_Route;
    protected TEnemyMonster m_Enemy;
    protected TBattleMember m_Member;
    protected float m_Delay;
    protected float m_T;

    public void SetEffectRoute(TIEffectRoute iRoute)
    {
        m_Route = iRoute;
    }

    public void PlayEffect2(Camera iCamera, Vector3 iCenterVP, float iGridSize, TEnemyMonster iEnemy, TBattleMember iMember, float iDelay)
    {
        m_Enemy = iEnemy;
        m_Member = iMember;
        Play(iCamera, iCenterVP, iGridSize, iDelay);
    }

    /// <summary>
    /// Flies the route with no target, for the effect test cycle.
    /// </summary>
    public void PlayEffectTest(Camera iCamera, Vector3 iCenterVP, float iGridSize)
    {
        m_Enemy = null;
        m_Member = null;
        Play(iCamera, iCenterVP, iGridSize, 0.0f);
    }

    protected void Play(Camera iCamera, Vector3 iCenterVP, float iGridSize, float iDelay)
    {
        m_Route.Initial(iCamera, iCenterVP, iGridSize);
        m_Delay = iDelay;
        m_T = 0.0f;
        transform.position = m_Route.GetWorldPos(0.0f);
        if (m_SubEffect != null)
        {
            m_SubEffect.SetActive(false);
        }
        enabled = true;
    }

    private void Update()
    {
        if (m_Route == null)
        {
            return;
        }

        if (m_Delay > 0.0f)
        {
            m_Delay -= Time.deltaTime;
            return;
        }

        m_T += Time.deltaTime * FLY_SPEED;
        if (m_T < 1.0f)
        {
            transform.position = m_Route.GetWorldPos(m_T);
            return;
        }

        transform.position = m_Route.GetWorldPos(1.0f);
        Arrive();
    }

    protected void Arrive()
    {
        if (m_SubEffect != null)
        {
            m_SubEffect.transform.position = transform.position;
            m_SubEffect.SetActive(true);
        }

        TEnemyMonster _Enemy = m_Enemy;
        TBattleMember _Member = m_Member;
        m_Enemy = null;
        m_Member = null;
        gameObject.SetActive(false);

        if (_Member != null && TBattle.Instance != null)
        {
            TBattle.Instance.EnemyDamage(_Member.e_Member, _Enemy);
        }
    }
}
