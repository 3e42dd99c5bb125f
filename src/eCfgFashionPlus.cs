/*
 * Four fields from 0: fashion number, quality, attribute and description.
 */
using System;

public enum eCfgFashionPlus
{
	FashionNumber = 0,
	Quality,
	Attribute,
	Describe		
}
