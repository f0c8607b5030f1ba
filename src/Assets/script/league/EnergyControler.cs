/*
 * A persistent object made by init. Every read or change first calls recover. recover ends the
 * unlimited item after a day of local time and adds whole recovery periods counted from
 * energyBeginTime. It moves that start forward by only those periods, so partial progress carries
 * over. Update runs recover every frame and raises onEnergyChange when anything changed.
 */
using System;
using UnityEngine;

//energy: a match costs one, one comes back every 20 minutes (10 with the fast-recovery item) up to 6; the unlimited item lasts a day
public class EnergyControler : MonoBehaviour
{
	public const int MAX_ENERGY = 6;
	public static EnergyControler instance;

	public static void init()
	{
		if (instance == null)
		{
			GameObject go = new GameObject("EnergyControler");
			DontDestroyOnLoad(go);
			instance = go.AddComponent<EnergyControler>();
		}
	}

	public static void destroy()
	{
		if (instance != null)
		{
			Destroy(instance.gameObject);
			instance = null;
		}
	}

	double recoverSeconds
	{
		get { return CookieForLeague.currentLeagueData.energyRecoverFast ? 600 : 1200; }
	}

	public int currentEnergy
	{
		get
		{
			recover();
			return CookieForLeague.currentLeagueData.energy;
		}
	}

	public long getTotalLeftTime()
	{
		recover();
		LeagueStatusVO vo = CookieForLeague.currentLeagueData;
		if (vo.energy >= MAX_ENERGY)
		{
			return 0;
		}
		double passed = GMTTimer.instance.nowLocalSeconds - vo.energyBeginTime;
		// With energy 4, a 1200 s period and 300 s into the current period, this gives 2 × 1200 −
		// 300 = 2100 s.
		return (long)((MAX_ENERGY - vo.energy) * recoverSeconds - passed);
	}

	public void addEnergy(int num, bool saveNow)
	{
		recover();
		LeagueStatusVO vo = CookieForLeague.currentLeagueData;
		vo.energy = Mathf.Min(MAX_ENERGY, vo.energy + num);
		if (saveNow)
		{
			CookieForLeague.saveCurrentLeague();
		}
	}

	public void costOneEnergy(bool saveNow = false)
	{
		recover();
		// Spending from full starts the first refill at this moment, because recover has just set
		// energyBeginTime to now.
		CookieForLeague.currentLeagueData.energy--;
		if (saveNow)
		{
			CookieForLeague.saveCurrentLeague();
		}
	}

	void Update()
	{
		if (CookieForLeague.currentLeagueData != null && recover())
		{
			LeagueSession.instance.onEnergyChange();
		}
	}

	//the energy that came back since the last look, and the end of the unlimited item
	bool recover()
	{
		LeagueStatusVO vo = CookieForLeague.currentLeagueData;
		double now = GMTTimer.instance.nowLocalSeconds;
		bool changed = false;
		if (vo.haveNoLimitEnergyItem && now - vo.noLimitEnergyStartTime >= TimeSpan.FromDays(1).TotalSeconds)
		{
			vo.haveNoLimitEnergyItem = false;
			changed = true;
		}
		if (vo.energy >= MAX_ENERGY)
		{
			// While energy is full, the period start keeps up with the clock, so no time builds up
			// toward later refills.
			vo.energyBeginTime = now;
			return changed;
		}
		// With 2500 s elapsed and a 1200 s period, n is 2: energy rises by 2, and the start moves
		// 2400 s, leaving 100 s toward the next point.
		int n = (int)((now - vo.energyBeginTime) / recoverSeconds);
		if (n > 0)
		{
			vo.energy = Mathf.Min(MAX_ENERGY, vo.energy + n);
			vo.energyBeginTime += n * recoverSeconds;
			changed = true;
		}
		return changed;
	}
}
