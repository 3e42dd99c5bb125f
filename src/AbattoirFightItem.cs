/*
 * Holds name, score and icon widgets for both sides of a fight row.
 */
using UnityEngine;

public class AbattoirFightItem : MonoBehaviour
{

	public UILabel myName;
	public UILabel enemyName;
	public UILabel myScroce;
	public UILabel enemyScroce;
	public UISprite myIcon;
	public UISprite enemyIcon;
	public void SetInfo()
	{
	}
}
