/*
 * Deactivates its GameObject a set time after each enable, returning it to SimplePool when usePool
 * is set and otherwise calling SetActive(false).
 */
using UnityEngine;

public class DestroyEffect : MonoBehaviour {

	public float m_TimeDestroy = 3f;
	public bool usePool = true;

	private float m_CountDown;

	private bool m_Counting;

	// Use this for initialization
	void OnEnable ()
	{
		m_CountDown = m_TimeDestroy;
		m_Counting = true;
	}

	void OnDisable ()
	{
		gameObject.SetActive (false);
	}
	// Update is called once per frame
	void Update ()
	{
		if (m_Counting) {
			m_CountDown -= Time.deltaTime;
			if (m_CountDown <= 0) {
				if (usePool)
					SimplePool.Despawn (this.gameObject);
				else
					gameObject.SetActive (false);
				
				// Resets the timer for the next enable; clearing m_Counting stops Update from
				// despawning again.
				m_CountDown = m_TimeDestroy;

				m_Counting = false;
			}
		}

	}
}
