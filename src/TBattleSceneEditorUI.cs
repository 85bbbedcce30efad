/*
 * Handles a button press that advances a battle scene to its next wave. When this component is
 * destroyed, it also destroys the scene object it references.
 */
using UnityEngine;

public class TBattleSceneEditorUI : MonoBehaviour
{
    public TBattleScene m_BattleScene;


    private void Start()
    {

    }

    private void Update()
    {

    }

    private void OnDestroy()
    {
        Destroy(m_BattleScene);
        m_BattleScene = null;
    }

    private void Loaded()
    {

    }

    protected void BattleSceneLoadFinish(GameObject iGO)
    {
        if (iGO == null)
            return;

    }

    private void Initial()
    {
    }

    /// <summary>
    /// A press is ignored while the scene is still moving. On a boss wave nothing happens at all,
    /// so the wave counter only advances together with a Move call.
    /// </summary>
    public void ButtonClick()
    {

        if (m_BattleScene != null)
        {
            if(m_BattleScene.IsMoveFinish == false)
                return;

            if (!TWaveManager.Instance.IsBossWave())
            {
                TWaveManager.Instance.NextWave();
                m_BattleScene.Move();
            }
        }

    }
}
