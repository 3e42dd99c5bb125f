/*
 * On every enable, reinitializes the base window from magic ectype configuration.
 */
using UnityEngine;

public class MagicEctypeWindow : DifficultEctypeBase
{
    void OnEnable()
    {
        Init(Single<GameConfig>.Instance.m_MagicEctypeInfo);
    }
}
