using UnityEngine;

/// <summary>
/// Removes its own object once the first animation layer has played through once.
/// </summary>
public class TSupremeSymbolEffect : MonoBehaviour {
	protected Animator m_Animator;

	// Use this for initialization
	void Start () {
		m_Animator = GetComponent<Animator> ();
	}
	
	// Update is called once per frame
	void Update () {
		if (m_Animator == null) {
			return;
		}

		// normalizedTime reaches 1 at the end of the first loop of the current state.
		if (m_Animator.GetCurrentAnimatorStateInfo (0).normalizedTime >= 1) {
			Destroy (gameObject);
		}
	}
}
