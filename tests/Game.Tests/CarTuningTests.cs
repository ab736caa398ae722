/*
 * Checks the tuning presets against a car with known stats. Tuned builds a fresh ManagerialCar at
 * 200 top speed, 20 acceleration and 100 cornering speed, applies one preset through
 * CarTuning.Make and ApplyTuning, and reads the three stats back, so each assertion compares
 * against those starting numbers. The second test draws many random power and aero tunings and
 * checks which types each group yields.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class CarTuningTests
    {
        // The stats a car gets from its configuration: top speed, acceleration, cornering speed.
        static float[] Tuned(CarTuningType type)
        {
            var car = new GameObject("Car").AddComponent<ManagerialCar>();
            car.maxSpeed = 200f;
            car.acc = 20f;
            car.minSpeed = 100f;
            // The stats are read back from the same car object afterwards, so the preset must
            // write them onto it.
            CarTuning.Make(type).ApplyTuning(new CarTuningInput(car));
            return new[] { car.maxSpeed, car.acc, car.minSpeed };
        }

        [Fact]
        public void EachTuningMovesTheCarTheWayItsNameSays()
        {
            // Neutral must leave all three values unchanged; every other preset raises one stat,
            // lowers one and leaves the third exactly as set, with index 0, 1 and 2 being top
            // speed, acceleration and cornering speed.
            Assert.Equal(new[] { 200f, 20f, 100f }, Tuned(CarTuningType.NEUTRAL));
            var top = Tuned(CarTuningType.TOP_SPEED);
            Assert.True(top[0] > 200f && top[1] < 20f && top[2] == 100f);
            var acc = Tuned(CarTuningType.ACCELERATION);
            Assert.True(acc[1] > 20f && acc[0] < 200f && acc[2] == 100f);
            var drag = Tuned(CarTuningType.LOW_DRAG);
            Assert.True(drag[0] > 200f && drag[2] < 100f && drag[1] == 20f);
            var down = Tuned(CarTuningType.HIGH_DOWNFORCE);
            Assert.True(down[2] > 100f && down[0] < 200f && down[1] == 20f);
        }

        [Fact]
        public void RandomTuningsStayInTheirOwnGroup()
        {
            // AI cars get one power and one aero tuning (RaceManagerialManager).
            var power = Enumerable.Range(0, 300).Select(i => CarTuning.GetRandomPowerTuning().Type).Distinct().OrderBy(t => t);
            var aero = Enumerable.Range(0, 300).Select(i => CarTuning.GetRandomAeroTuning().Type).Distinct().OrderBy(t => t);
            Assert.Equal(new[] { CarTuningType.NEUTRAL, CarTuningType.ACCELERATION, CarTuningType.TOP_SPEED }, power);
            Assert.Equal(new[] { CarTuningType.NEUTRAL, CarTuningType.LOW_DRAG, CarTuningType.HIGH_DOWNFORCE }, aero);
        }
    }
}
