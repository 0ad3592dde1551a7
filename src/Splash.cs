/*
 * At startup, loads server tunes and time, sets the kill switch, marks verified and records the
 * start time for Game.
 */
using UnityEngine;
using System;

public class Splash : MonoBehaviour
{
	public static DateTime TheTime;
	public static bool Verified, VerifyKillSwitch;

	public virtual void Start()
	{
		Menus.Tunes = GameServer.Tunes();
		VerifyKillSwitch = Menus.Tune("TuneVerifyKillSwitch") > 0;
		TheTime = GameServer.Now();
		Verified = true;
		Game.ReVerifySubtraction = Time.time;
	}
}
