/*
 * Car contract exposing a championship level and seven typed performance stats, serializable in
 * both directions, with Clone returning another ICar.
 */
using PrineFen.Teams;
using IxvoZo.Serialize;

namespace PrineFen.Cars
{
    public interface ICar : ISerializable, IUnserializable
    {
        ChampionshipLevel level { get; }
        MaxSpeed maxSpeed { get; }
        Acceleration acceleration { get; }
        Grip grip { get; }
        Reliability reliability { get; }
        Breaking breaking { get; }
        PitStopTime pitStopTime { get; }
        TyreWear tyreWear { get; }
        ICar Clone();
    }
}
