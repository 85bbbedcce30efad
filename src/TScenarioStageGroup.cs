/*
 * Stores m_Source's starting local position and, on start, hides its parent object and the top
 * button; the row list is emptied when the object is destroyed.
 */
using UnityEngine;
using System.Collections.Generic;
using Holoville.HOTween;

public class TScenarioStageGroup : MonoBehaviour {

	public UISprite m_Source;
    public GameObject m_TopBtn;
	public Vector3 m_Offset;

	protected Vector3 m_SourcePos;
	
	protected List<UISprite> m_StageList = new List<UISprite>();
    protected bool m_IsReadyFadeIn       = false;
		
    void Start()
    {
        m_SourcePos                     = m_Source.transform.localPosition;

        transform.parent.gameObject.SetActive(false);
        m_TopBtn.SetActive(false);
    }

	void OnDestroy()
	{
		m_StageList.Clear();
		m_StageList = null;
	}
	
	void Update()
	{
	
	}

    public void FadeIn()
    {
    }

    public void FadeOut()
    {
    }

	public void FadeOutFinish()
	{
    }
}
