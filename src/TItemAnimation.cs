/*
 * Slides a list of widgets in from the right with a staggered fade and slides them back out,
 * limited to the widgets a clipping panel shows when a panel is set. Each item's start is offset
 * by a step of half the slider time, and one chosen tween calls the finish method, which releases
 * the main menu mask and runs the queued callback once. The object hides itself in Start, is
 * activated by FadeIn and deactivated again at the end of FadeOut, so it can be opened repeatedly.
 */
using UnityEngine;
using Holoville.HOTween;

public class TItemAnimation : MonoBehaviour
{
    /// <summary>
    /// Number of items whose staggered slide-in is waited for; items past this index slide in
    /// without a start offset.
    /// </summary>
    protected const int SHOW_NUM = 7;
    public UIWidget[] m_Items;
    public UIPanel m_Panel;
    
    protected event System.Action m_FadeOutCallBack;
    protected event System.Action m_FadeInCallBack;
    
    void  Start()
    {
        gameObject.SetActive(false);
    }
    public void FadeIn( System.Action iCallback = null )
    {
        TMainMenuUI.Instance.EnableMask();
        gameObject.SetActive(true);
        
        // Resetting the panel's position and clip offset returns a scrolled list to its start
        // before the items are placed.
        if(m_Panel != null)
        {        
            m_Panel.transform.localPosition = Vector3.zero;
            m_Panel.clipOffset = Vector2.zero;
        }
        
        float sBlendingTime = TGlobal.s_UISliderTime * 0.5f;
		if( m_Items.Length < SHOW_NUM )
		{			
	        for( int i = 0; i < m_Items.Length; ++i )
    	    {
        	    UIWidget sWidget = m_Items[ i ];
	            // The target keeps the item's current y with x at zero; the item is first pushed
	            // off screen to the right by the wider of target resolution and screen width and
	            // made transparent.
	            Vector3 sPosition = new Vector3( 0.0f, sWidget.transform.localPosition.y, 0.0f );
	            sWidget.transform.localPosition = new Vector3( 
	                Mathf.Max( TSystem.Instance.m_TargetResolution.x , Screen.width ), 
	                sWidget.transform.localPosition.y, 0 );
	            sWidget.alpha = 0.0f;
	            
	            // With fewer than SHOW_NUM items the last one's slide triggers FadeInFinish; five
	            // items at a slider time of 0.4 get offsets 0, 0.2, 0.4, 0.6 and 0.8, and the one
	            // at 0.8 ends last.
	            if( i == m_Items.Length - 1 )
	            {
	                TCoreTools.LocalPositionTo( sWidget.transform, sPosition , TGlobal.s_UISliderTime , EaseType.EaseOutSine, i  * sBlendingTime, 1, true, FadeInFinish );
	            }
	            else
	            {
	                TCoreTools.LocalPositionTo( sWidget.transform, sPosition , TGlobal.s_UISliderTime , EaseType.EaseOutSine, i  * sBlendingTime, 1, true, null );    
	            }
	            TCoreTools.BlendingToOne( sWidget, "alpha" , TGlobal.s_UISliderTime , EaseType.EaseOutSine, i  * sBlendingTime, 1, true, null, null );
	        }
		}
		else
		{		
	        for( int i = 0; i < m_Items.Length; ++i )
    	    {
        	    UIWidget sWidget = m_Items[ i ];
	            Vector3 sPosition = new Vector3( 0.0f, sWidget.transform.localPosition.y, 0.0f );
	            sWidget.transform.localPosition = new Vector3( 
	                Mathf.Max( TSystem.Instance.m_TargetResolution.x , Screen.width ), 
	                sWidget.transform.localPosition.y, 0 );
	            sWidget.alpha = 0.0f;
	            
	            // With SHOW_NUM or more items the item at index six carries the finish callback,
	            // so the mask lifts without waiting for the rest; later items move with zero
	            // offset, though their alpha fade still uses i times the step.
	            if( i == ( SHOW_NUM - 1 ) )
	            {
	                TCoreTools.LocalPositionTo( sWidget.transform, sPosition , TGlobal.s_UISliderTime , EaseType.EaseOutSine, i * sBlendingTime, 1, true, FadeInFinish );
	            }
	            else if( i > ( SHOW_NUM - 1 ) )
	            {
	                TCoreTools.LocalPositionTo( sWidget.transform, sPosition , TGlobal.s_UISliderTime , EaseType.EaseOutSine, 0, 1, true, null );    
	            }
	            else
	            {
	                TCoreTools.LocalPositionTo( sWidget.transform, sPosition , TGlobal.s_UISliderTime , EaseType.EaseOutSine, i * sBlendingTime, 1, true, null );    
	            }
	            TCoreTools.BlendingToOne( sWidget, "alpha" , TGlobal.s_UISliderTime , EaseType.EaseOutSine, i * sBlendingTime, 1, true, null, null );
	        }			
		}
        
        if( iCallback != null )
        {
            // Added after the tweens start; it is run and cleared by FadeInFinish.
            m_FadeInCallBack += iCallback;
        }
    }    
    protected void FadeInFinish()
    {
        if(m_FadeInCallBack != null )
        {
            m_FadeInCallBack();
            m_FadeInCallBack = null;
        }
        TMainMenuUI.Instance.DisableMask();        
    }    
    public void FadeOut( System.Action iCallback = null )
    {   
        TMainMenuUI.Instance.EnableMask();
        
        float sBlendingTime = TGlobal.s_UISliderTime * 0.5f;
        
        // Without a panel every item slides right and fades, staggered by index, and the last
        // item's fade calls FadeOutFinish.
        if( m_Panel == null )
        {
            for( int i = 0; i < m_Items.Length; ++i )
            {
                TCoreTools.LocalPositionTo( m_Items[i].transform, 
                                            m_Items[i].transform.localPosition + new Vector3( 
                                                                                    Mathf.Max( TSystem.Instance.m_TargetResolution.x, Screen.width ), 
                                                                                    0.0f, 0.0f ), 
                                            TGlobal.s_UISliderTime, EaseType.EaseOutSine, i * sBlendingTime, 1, true, null );
                
                if( i == m_Items.Length - 1)
                {
                    TCoreTools.BlendingToZero( m_Items[i], "alpha" , TGlobal.s_UISliderTime , EaseType.EaseOutSine, i * sBlendingTime, 1, true, FadeOutFinish, null );
                }
                else
                {
                    TCoreTools.BlendingToZero( m_Items[i], "alpha" , TGlobal.s_UISliderTime , EaseType.EaseOutSine, i * sBlendingTime, 1, true, null, null );
                }
            }
        }
        else
        {            
            // First pass finds the last visible item, whose fade will call FadeOutFinish.
            int sFinishIndex = -1;
            for( int i = 0; i < m_Items.Length; ++i )
            {
                // If no item is visible, FadeOutFinish is called directly after the loops.
                if( m_Panel.IsVisible( m_Items[ i ] ) == true )
                {
                    sFinishIndex = i;
                }
            }
            // Visible items are staggered by how many visible items came before them, not by
            // index: if only items 3, 4 and 5 are visible their offsets are 0, 1 and 2 steps.
            // Hidden items fade at once and keep their position.
            int sCount = 0;
            for( int i = 0; i < m_Items.Length; ++i )
            {
                UIWidget sWidget = m_Items[i];
                if( m_Panel.IsVisible( sWidget ) == true )
                {
                    if( i == sFinishIndex )
                    {
                        TCoreTools.BlendingToZero( sWidget, "alpha" , TGlobal.s_UISliderTime  , EaseType.EaseOutSine, sCount * sBlendingTime, 1, true, FadeOutFinish, null );
                    }
                    else
                    {
                        TCoreTools.BlendingToZero( sWidget, "alpha" , TGlobal.s_UISliderTime , EaseType.EaseOutSine, sCount * sBlendingTime, 1, true, null, null );
                    }
                    TCoreTools.LocalPositionTo( sWidget.transform, 
                                                sWidget.transform.localPosition + new Vector3( 
                                                                                                Mathf.Max( TSystem.Instance.m_TargetResolution.x, Screen.width ), 
                                                                                                0.0f, 0.0f ), 
                                                TGlobal.s_UISliderTime, EaseType.EaseOutSine, sCount * sBlendingTime, 1, true, null );                   
                    ++sCount;
                }
                else
                {
                    TCoreTools.BlendingToZero( sWidget, "alpha" , TGlobal.s_UISliderTime , EaseType.EaseOutSine, 0, 1, true, null, null );
                }
            }
            // The callback is queued before the direct call so it still runs when nothing was
            // visible.
            if( sFinishIndex < 0 )
            {
                if( iCallback != null )
                {
                    m_FadeOutCallBack += iCallback;
                }
                FadeOutFinish();
                return;
            }
        }
        
        if( iCallback != null )
        {
            m_FadeOutCallBack += iCallback;
        }
    }
    protected void FadeOutFinish()
    {
        TMainMenuUI.Instance.DisableMask();
        
        if( m_FadeOutCallBack != null )
        {
            m_FadeOutCallBack();
            m_FadeOutCallBack = null;
        }
        // Deactivated rather than destroyed; FadeIn reactivates it and places every item again.
        gameObject.SetActive( false );       
    }
}
