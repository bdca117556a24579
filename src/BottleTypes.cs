using UnityEngine;

/// <summary>
/// The spinning platform of mode 15: it keeps the platform the bottle last landed on and spins faster on request.
/// </summary>
public class FidgetSpinnerPlatform : MonoBehaviour
{
	static FidgetSpinnerPlatform s_instance;
	public float m_spinSpeed = 30;
	public float m_speedUp = 15;

	string m_currentPlatform = string.Empty;

	public static FidgetSpinnerPlatform instance () {
		return s_instance;
	}

	void Awake () {
		s_instance = this;
	}

	void Update () {
		transform.localEulerAngles += new Vector3(0, 0, m_spinSpeed * Time.deltaTime);
	}

	public string GetCurrentPlatformName () {
		return m_currentPlatform;
	}

	public void BottleLanded (string p_platformName, bool p_speedUp) {
		m_currentPlatform = p_platformName;
		if (p_speedUp)
			m_spinSpeed += m_speedUp;
	}
}

public class PlatformObject : MonoBehaviour
{
	public enum Status { NONE, MOVING }

	public int currentNumber;
	public Status isMoving;
}
