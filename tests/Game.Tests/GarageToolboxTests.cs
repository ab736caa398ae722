using System.Linq;
using PrineFen.Garage;
using PrineFen.TeamMembers;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class GarageToolboxTests
    {
        [Fact]
        public void NewGarageHasTheConfiguredComponentsOfEachArea()
        {
            Engine.Reset();
            // What AppController does at start: the toolbox reads its configuration TextAsset.
            TextAsset configuration = Resources.Load("Configuration/GarageDataConf") as TextAsset;
            GarageToolbox.Instance.InitData(configuration.text);

            // The garage, its areas and their components all reach the toolbox through Instance.
            IGarage garage = GarageToolbox.Instance.GenerateGarage();

            Assert.Equal(new[] { ComponentType.Engine, ComponentType.Turbo, ComponentType.ERS_KERS, ComponentType.ECU },
                garage.GetAOD(SkillType.Power).GetComponents().Select(c => c.Type));
            Assert.Equal(new[] { ComponentType.Wings, ComponentType.Suspension, ComponentType.Brakes, ComponentType.Bodywork },
                garage.GetAOD(SkillType.Chassis).GetComponents().Select(c => c.Type));
            Assert.Equal(ComponentType.PitCrew, garage.GetAOD(SkillType.Efficiency).GetSpecialComponent().Type);
            Assert.All(garage.GetComponents(), c => Assert.Equal(0, c.Level));
            Assert.Equal(5, GarageToolbox.Instance.ComponentMaxLevel);
        }
    }
}
