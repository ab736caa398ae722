/*
 * Tracks one lap's running time with per-sector times and per-sector counters, using 1-based
 * sector numbers; setters ignore anything outside 1..numSectorOnRace and getters answer it with
 * -1. Callers feed time with AddLapTime or SetLapTime, which also credit the given sector's
 * counter. At a sector boundary, SetSectorTime stores the cumulative lap time and zeroes the
 * following sector's counter, which GetSectorTimeCounter later reads.
 */
using UnityEngine;
using System;

public class CarLap : ICloneable {
	private float _lapTime;
	private float[] _sectorsTimes;
	private float[] _sectorsTimeCounters;
	
	public CarLap() {
		// Array sizes come from AppConfiguration when the lap is built, so that configuration
		// instance must exist before any CarLap is created.
		this._sectorsTimes = new float[AppConfiguration.instance.numSectorOnRace];
		this._sectorsTimeCounters = new float[AppConfiguration.instance.numSectorOnRace];
		for (int i=0; i<this._sectorsTimes.Length; i++) {
			this._sectorsTimes[i] = 0;
		}
		for (int i=0; i<this._sectorsTimeCounters.Length; i++) {
			this._sectorsTimeCounters[i] = 0;
		}
		this._lapTime = 0;
	}

	public float LapTime {
		get {
			return this._lapTime;
		}
		set {
			this._lapTime = value;
		}
	}

	#region ICloneable implementation

	public object Clone ()
	{
		CarLap clone = new CarLap ();
		clone._lapTime = this._lapTime;
		// Arrays are reallocated at the source's length, so a clone keeps that length even if
		// numSectorOnRace differs from when the source was built.
		clone._sectorsTimes = new float[this._sectorsTimes.Length];
		clone._sectorsTimeCounters = new float[this._sectorsTimeCounters.Length];
		for (int i=0; i<this._sectorsTimes.Length; i++) {
			clone._sectorsTimes[i] = this._sectorsTimes[i];
		}
		for (int i=0; i<this._sectorsTimeCounters.Length; i++) {
			clone._sectorsTimeCounters[i] = this._sectorsTimeCounters[i];
		}
		return clone;
	}

	public float GetSectorTime (int sector) {
		if (sector > 0 &&  sector <= this._sectorsTimes.Length) {
			return this._sectorsTimes[sector-1];
		} else {
			return -1;
		}
	}

	public void SetSectorTime (int sector) {
		if (sector > 0 &&  sector <= this._sectorsTimes.Length) {
			// Stores the cumulative lap time, not the time spent inside the sector: at 42.5 s when
			// sector 2 ends, slot 1 holds 42.5.
			this._sectorsTimes[sector-1] = this._lapTime;
		} 
		if (sector > 0 &&  sector <= this._sectorsTimeCounters.Length) {
			if (sector == this._sectorsTimeCounters.Length) { // se è l'ultimo settore il contatore riparte da 0
				this._sectorsTimeCounters[0] = 0;
			} else { // se non è l'ultimo settore il contatore riparte dal sector+1
				this._sectorsTimeCounters[sector] = 0;
			}
		} 
	}

	/// <summary>
	/// Time in a sector goes to counter sector-1, as in SetLapTime: with 3 sectors, sector 3 goes
	/// to counter 2.
	/// </summary>
	public void AddLapTime (float deltaTime, int sector) {
		this._lapTime += deltaTime;
		if (sector > 0 &&  sector <= this._sectorsTimeCounters.Length) {
			this._sectorsTimeCounters[sector-1] += deltaTime;
		}
	}

	public void SetLapTime (float time, int sector) {
		// Only the change is credited to the counter: with lap time 10, SetLapTime(12, 2) adds 2
		// to counter 1.
		float deltaTime = time - this._lapTime;
		this._lapTime = time;
		if (sector > 0 &&  sector <= this._sectorsTimeCounters.Length) {									
			this._sectorsTimeCounters[sector-1] += deltaTime;
		}
	}

	public float GetSectorTimeCounter (int sector) {
		if (sector > 0 &&  sector <= this._sectorsTimeCounters.Length) {
			// Reads the counter of the following sector, wrapping the last one to index 0: with 3
			// sectors, sector 1 reads counter 1 and sector 3 reads counter 0.
			if (sector == this._sectorsTimeCounters.Length) {
				return this._sectorsTimeCounters[0];
			} else {
				return this._sectorsTimeCounters[sector];
			}
		} else {
			return -1;
		}
	}

	#endregion
}
