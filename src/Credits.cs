/*
 * Defines a serializable credits entry and an enum naming two platforms.
 */
using UnityEngine;

[System.Serializable]
public struct CreditLine
{
	public string name;
	public string nickname;
	public string[] role; 
}

public enum Platform
{
	Ouya,
	PlayStationWindows
}
