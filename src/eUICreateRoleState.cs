/*
 * Serializable role-screen view states, numbered 0 to 2 in declaration order.
 */
using System;

[Serializable]
public enum eUICreateRoleState
{
    eUI_VIEW_CREATE_ROLE = 0,
    eUI_VIEW_CHOOSE_ROLE,
    eUI_VIEW_DEFAULT_ROLE,
}
