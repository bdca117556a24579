/*
 * Holds the scene's wind objects and exposes the most recently awakened instance through a static
 * accessor. SetPos centres the object on a camera's x, and a linear remap converts wind intensity
 * from a 0–5 range to 0–100.
 */
using UnityEngine;
using UnityEngine.UI;

public class WindManager : MonoBehaviour {

	private static WindManager s_instance;
	public GameObject m_windZone;
	public GameObject m_windParticles;
	public GameObject m_leafParticles;
	public GameObject m_rightPos;
	public GameObject m_leftPos;
	public GameObject m_directionIcon;
	public Text m_windText;


	private static float RIGHT_ROT = 10;
	private static float LEFT_ROT = 170;


	public static WindManager Instance(){
		return s_instance;
	}

	void Awake(){
		s_instance = this;
	}

	// Update is called once per frame
	void Update () {
		
	}

	/*
	 * SET INITIAL POS
	 **/
	public void SetPos(Vector3 p_cameraPos)
	{
		transform.localPosition = new Vector3 (p_cameraPos.x, transform.position.y, transform.position.z);
	}

	private float GetIntensity (float p_intensity)
	{
		return remapValue (p_intensity, 0, 5, 0, 100);
	}

	private float remapValue(float p_value, float p_from1, float p_to1, float p_from2, float p_to2)
	{
		// Intensity 2 gives (2-0)/(5-0)*100+0 = 40, and inputs outside 0–5 extrapolate beyond
		// 0–100.
		return (p_value - p_from1) / (p_to1 - p_from1) * (p_to2 - p_from2) + p_from2;
	}
}
