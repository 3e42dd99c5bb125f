/*
 * Holds the references and state for one pet experience-item button. Awake creates its CTimeLocker
 * and sets bClickOnce, and both Awake and OnDisable reset the selected pet id to 0, so each enable
 * starts with no selection.
 */
using UnityEngine;

public class PetExpBar : MonoBehaviour
{
    private const float INTERVAL = 0.1f;
    public UISprite AwardIconSprite;
    public UISprite AwardItemQualitySprite;
    public UILabel AwardItemCount;
    public ushort itemId;
    public int index;
    private uint itemExp;
    public int m_maxNum;
    public int m_Num;
    private float _lastPressedTime;
    private ushort useCount;
    public bool isPress;
    public CTimeLocker timeLocker;
    private bool bClickOnce;
    byte btItemType;
    private ushort selectPetID;

    private void Awake()
    {
        timeLocker = new CTimeLocker();
        bClickOnce = true;
        selectPetID = 0;
    }

    void OnDisable()
    {
        selectPetID = 0;
    }
}
