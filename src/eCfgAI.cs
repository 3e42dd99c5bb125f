/*
 * Three consecutive fields from 0: type, friend AI ID and enemy AI ID.
 */
using System;

public enum eCfgAI
{
    Type = 0,
    FriendAIID,
    EnemyAIID,
}
