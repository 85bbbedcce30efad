/*
 * Shows a loading panel with animated dots, a progress bar and a highlight sprite that follows the
 * bar. StartLoading activates the panel and fades it in, ShowProgress updates the bar, and Stop
 * fades it out, deactivating the object when the fade finishes.
 */
using UnityEngine;
using Holoville.HOTween;

public class TLoading : MonoBehaviour 
{
	protected const int MAXDOTCOUNT = 3;
	public UILabel m_LoadingLabel;
    public UISlider m_LoadingBarSlider;
    public UIWidget m_Root;
    public UILabel m_PercentageLabel;
    public UISprite m_Shiny;
    public Vector3 m_StartPos;
    public Vector3 m_EndPos;

    protected int m_DotCount = 0;
	protected string m_Text = string.Empty;

    private void Awake()
    {
        this.gameObject.SetActive(false);
    }

    private void Update()
    {
        // The dots advance on every tenth frame, for example frames 10, 20 and 30.
        if (Time.frameCount % 10 == 0)
            RefreshLabel();

        // A slider value of 0 places the highlight at m_StartPos, 1 places it at m_EndPos, and 0.5
        // places it midway.
        this.m_Shiny.transform.localPosition = Vector3.Lerp(m_StartPos, m_EndPos, this.m_LoadingBarSlider.value);
    }
	
	public void StartLoading(string iText)
	{
        gameObject.SetActive(true);
		m_Text 		= iText;
		m_DotCount 	= 0;
		RefreshLabel();
        FadeIn();
	}

	public void Stop()
    {
        HOTween.Kill(this.m_Root);
        m_Root.BlendingToZero("alpha", 0.25f, EaseType.EaseOutSine, 0, 1, true, FadeOutFinish, null, false, false);
	}

    public void ShowProgress(float iPercentage)
    {
        if (!this.gameObject.activeSelf)
            StartLoading("下載更新資料");
        this.m_LoadingBarSlider.value = iPercentage;
        // For example, 0.456 becomes (int)45.6 = 45, shown as "45%".
        this.m_PercentageLabel.text = ((int)(iPercentage * 100)).ToString() + "%";
    }

    protected void FadeIn()
    {
        this.m_Root.alpha = 0.0f;
        HOTween.Kill(this.m_Root);
        this.m_Root.BlendingToOne("alpha", 0.25f, EaseType.EaseOutSine, 0, 1, true, null, null, false, false);
    }

    protected void FadeOutFinish()
    {
        gameObject.SetActive(false);
    }
	/// <summary>
	/// Cycles the dot count 0, 1, 2, 3 and back to 0; the label reads m_Text plus a space and that
	/// many dots.
	/// </summary>
	protected void RefreshLabel()
	{
		string _Text = " ";
		
		for(int _Index=0;_Index<m_DotCount;_Index++)
		{
			_Text += ".";
		}
		
		m_LoadingLabel.text = m_Text + _Text;
		m_DotCount++;
		
		if(m_DotCount > MAXDOTCOUNT)
		{
			m_DotCount = 0;
		}
	}
}
