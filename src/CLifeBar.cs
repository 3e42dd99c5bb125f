/*
 * Draws a fighter's health bar: Start finds the child mesh named "HP_b" and records its width, and
 * each SetPosition call reads the fighter's HP, scales that mesh's x by current over max, and
 * places the bar above the fighter facing the main camera. At zero HP it resets the mesh, hides
 * itself and clears the fighter's m_lifeBar link.
 */
using UnityEngine;



public class CLifeBar : MonoBehaviour
{
	Transform m_redBlood;
	public float m_currentLife = 1.0f;
	public float m_maxLife = 1.0f;
	float m_fPercent = 1.0f;
	float xScale = 1.0f;
// Use this for initialization
void Start ()
{
	MeshFilter[] allTransform = gameObject.GetComponentsInChildren<MeshFilter>();
	for (int i = 0; i < allTransform.Length; i++)
	{
		if(allTransform[i].name == "HP_b")
		{
			m_redBlood = allTransform[i].transform;
		}
	}
	// Width at full health; e.g. xScale 2 with 30 of 60 HP gives a width of 1.
	xScale = m_redBlood.transform.localScale.x;
}

public void SetPosition(CFighter fight)
{

	m_currentLife = fight.HP.Value;
	m_maxLife = fight.HP.Max;
	m_fPercent = m_currentLife/m_maxLife;
	if (m_currentLife == 0)
	{
		Reset ();
		gameObject.SetActive(false);
		fight.m_lifeBar = null;

	}
	else
	{
		transform.position  = fight.GetTransform.localPosition + new Vector3(0.0f,(fight.Height + fight.Controller.center.y) * fight.GetTransform.localScale.x,0.0f);
		transform.eulerAngles = new Vector3(Camera.main.transform.eulerAngles.x,Camera.main.transform.eulerAngles.y+180,0);
		if (m_redBlood != null)
		{
			m_redBlood.transform.localScale = new Vector3(xScale * m_fPercent,m_redBlood.transform.localScale.y,m_redBlood.transform.localScale.z);
		}
		transform.LookAt(Camera.main.transform);
	}

}
	
public void Reset()
{
	if (m_redBlood != null)
	{
		m_redBlood.transform.localScale = Vector3.one;
	}
}

}
