/*
 * Setting kinds sysSOUND to sysAutoFriend, valued 0 to 3 implicitly.
 */
using UnityEngine;

public enum sysType
{
	sysSOUND,
	sysMUSIC,
	sysOTHER,
	sysAutoFriend,
};
