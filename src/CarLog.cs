/*
 * Serializable record of one car's entry in a session: grid position, best qualifying time,
 * number, name, color, tuning and tyres, plus references to its driver, car and team.
 */
using UnityEngine;
using PrineFen.Cars;
using PrineFen.Teams;
using PrineFen.Garage;
using PrineFen.TeamMembers;

[System.Serializable]
public class CarLog {
    public int pos;
    public float bestTimeQual;
    public int numCar;
    public string name;
    public bool isPlayerCar;
    public Color carColor;
    public RaceType raceType;
    public CarTuningType powerTuning, aeroTuning;
    public IDriver driver;
    public ICar car;
    public Tyres tyre;
    public ITeam team;

    public CarLog(int pos, float time, int numCar, string name, bool playerCar, Color color, RaceType raceType, CarTuningType p, CarTuningType a, IDriver d, ICar c, Tyres t, ITeam team) {
        this.pos = pos;
        this.bestTimeQual = time;
        this.numCar = numCar;
        this.name = name;
        this.isPlayerCar = playerCar;
        this.carColor = color;
        this.raceType = raceType;
        this.powerTuning = p;
        this.aeroTuning = a;
        this.driver = d;
        this.car = c;
        this.tyre = t;
        this.team = team;
    }
	
    /// <summary>
    /// Sets only raceType; every other field keeps its default, so references such as driver, car
    /// and team stay null until they are assigned.
    /// </summary>
    public CarLog(RaceType raceType)
    {
        this.raceType = raceType;
    }
}
