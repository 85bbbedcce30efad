/*
 * Spawns a burst of coin effects as children and, once every child has left, calls the given
 * callback and destroys itself.
 */
using UnityEngine;

public class TCoinGet : MonoBehaviour
{
	public GameObject m_CoinSource;

	protected Transform m_MyTransform;

	protected System.Action m_CallbackWhenFinished;

	void Awake()
	{
		m_MyTransform = transform;
		m_CallbackWhenFinished = null;
		// Update stays off until Play, so the empty-children check cannot destroy the object
		// early.
		enabled = false;
	}

	void Update()
	{
		if (m_MyTransform.childCount <= 0)
		{
			if (m_CallbackWhenFinished != null)
				m_CallbackWhenFinished();
			Destroy(gameObject);
		}
	}

	public void Play(Vector3 iPosition, int iCount, System.Action iCallback)
	{
		m_CallbackWhenFinished = iCallback;

		for (int i=0; i<iCount; i++)
		{
			GameObject lInstance = null;
			if (i == 0)
			{
				// The source coin is reused as the first coin, and only later coins are cloned.
				lInstance = m_CoinSource;
			}
			else
			{
				lInstance = GameObject.Instantiate(m_CoinSource, Vector3.zero, Quaternion.identity) as GameObject;
				if (lInstance != null)
				{
					TCoreTools.AddChild(m_MyTransform, lInstance.transform);
				}
			}
			
			TCoinGetEffect lEffect = lInstance.GetComponent<TCoinGetEffect>();
			if (lEffect != null)
			{
				// Even indices go left and odd indices go right, so three coins go left, right,
				// left.
				int lRandomValue = i % 2;
				if (lRandomValue == 0)
				{
					lEffect.Play(iPosition, TCoinGetEffect.DIR_TYPE.LEFT);
				}
				else
				{
					lEffect.Play(iPosition, TCoinGetEffect.DIR_TYPE.RIGHT);
				}
			}
		}

		enabled = true;
	}
}
