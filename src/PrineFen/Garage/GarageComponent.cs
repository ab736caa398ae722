/*
 * Models one garage component with a level and a development countdown that encodes its status:
 * positive remaining time means in development, zero means developed, and negative means
 * installed. Upgrade starts a countdown on an installed component, and DecreaseDevelopmentTime
 * ticks it down to zero. Install then raises the level by one and marks the component installed
 * again, all bounded by the toolbox's ComponentMaxLevel. ApplyComponentToCarSkills adds the
 * component's effect to a car using cumulative per-level percentages from GarageDataConfigurator
 * for the current user's team tier.
 */
using TalleTix;
using IxvoZo;
using IxvoZo.Serialize;
using System;
using System.Collections.Generic;
using PrineFen.Cars;

namespace PrineFen.Garage
{
    public class GarageComponent : ISerializable, IGarageComponent
    {
        public const int MIN_LEVEL = 0;
        private readonly GarageToolbox _toolbox;

        private ComponentType _type;
        private int _level;
        /// <summary>
        /// -1 marks an installed component; Status shows how each value maps to a state.
        /// </summary>
        private int _remainingDevelopmentTime;

        public GarageComponent(string serializedData)
        {
            _toolbox = InstantiatedSingleton<GarageToolbox>.Instance;

            Dictionary<string, object> deserializedObject = IPMiniJSON.Json.Deserialize(serializedData) as Dictionary<string, object>;
            
            _type = (ComponentType)Enum.Parse(typeof(ComponentType), deserializedObject["type"] as string);
            // The casts expect the parsed numbers to arrive as long. A negative level is raised to
            // 0, but a stored level is not capped at ComponentMaxLevel here.
            _level = (int)((long)deserializedObject["level"]);
            _level = (_level >= 0) ? _level : 0;
            _remainingDevelopmentTime = (int)((long)deserializedObject["remainingDevelopmentTime"]);
        }

        public GarageComponent(ComponentType type, int startingLevel = 0)
        {
            _toolbox = InstantiatedSingleton<GarageToolbox>.Instance;

            // Clamps the start level into 0..ComponentMaxLevel, so -3 becomes 0, and a new
            // component starts installed.
            startingLevel = (startingLevel >= 0) ? startingLevel : 0;
            if (startingLevel > _toolbox.ComponentMaxLevel)
            {
                startingLevel = _toolbox.ComponentMaxLevel;
            }

            _remainingDevelopmentTime = -1;
            _level = startingLevel;
            _type = type;
        }

        public ComponentType Type { get { return _type; } }

        public bool Upgrade()
        {
            if (this.Status != ComponentStatus.Installed)
            {
                return false;
            }

            // At or above the cap no development starts, and a level above the cap is pulled back
            // down to it.
            if (_level >= _toolbox.ComponentMaxLevel)
            {
                this._level = _toolbox.ComponentMaxLevel;
                return false;
            }

            // Only the countdown is set here; the level rises later, in Install, once the time
            // reaches zero.
            _remainingDevelopmentTime = _toolbox.GetComponentTimeToDevelop(Type, null);
            return true;
        }

        public bool Install()
        {   
             // Full cycle: at level 2 and installed, Upgrade sets a time of, say, 3. Three calls
             // to DecreaseDevelopmentTime bring it to 0, and Install then makes it level 3 with
             // time -1.
             if (this.Status != ComponentStatus.Developed)
            {
                return false;
            }

            // The cap is checked again because ForceLevel can raise the level while the component
            // is in development.
            if (_level >= _toolbox.ComponentMaxLevel)
            {
                this._level = _toolbox.ComponentMaxLevel;
                return false;
            }

            this._remainingDevelopmentTime = -1;
            this._level = this.Level +1;
            return true;
        }

        public void DecreaseDevelopmentTime(bool setToZero = false)
        {
            if (this.Status != ComponentStatus.InDevelopment)
            {
                return;
            }

            // setToZero finishes development at once, leaving the component Developed and ready
            // for Install.
            if (setToZero)
            {
                _remainingDevelopmentTime = 0;
                return;
            }

            this._remainingDevelopmentTime--;
            // Clamped so the countdown stops at zero and ticking alone never turns the status into
            // Installed.
            if (this._remainingDevelopmentTime < 0)
            {
                this._remainingDevelopmentTime = 0;
            }
        }

        public int Level { get { return this._level; } }
        public int RemainingDevelopmentTime { get { return this._remainingDevelopmentTime; } }
        public ComponentStatus Status
        {
            get
            {
                if (this.RemainingDevelopmentTime > 0)
                {
                    return ComponentStatus.InDevelopment;
                }
                else if (this.RemainingDevelopmentTime == 0)
                {
                    return ComponentStatus.Developed;
                }
                else
                {
                    return ComponentStatus.Installed;
                }
            }
        }

        public void ForceLevel(int level)
        {
            // Clamps the same way as the constructor but leaves the development countdown as it
            // is.
            level = (level >= 0) ? level : 0;
            if (level > _toolbox.ComponentMaxLevel)
            {
                level = _toolbox.ComponentMaxLevel;
            }

            this._level = level;
        }

        public void ResetLevel()
        {
            // Returns to level 0 and installed, which also cancels any development in progress.
            this._level = 0;
            this._remainingDevelopmentTime = -1;
        }

        public string SerializedData
        {
            get
            {
                Dictionary<string, object> container = new Dictionary<string, object>();

                container.Add("type", Type);
                container.Add("level", Level);
                container.Add("remainingDevelopmentTime", RemainingDevelopmentTime);

                return IPMiniJSON.Json.Serialize(container);
            }
        }

        /// <summary>
        /// Each case adds to a skill's currValue the share (maxValue - baseValue) × the cumulative
        /// percentage for this level. With maxSpeed base 200, max 300 and a percentage of 0.3,
        /// currValue grows by 30. The changes add onto whatever currValue holds, so every call
        /// applies the effect again. Types without a case leave the car unchanged.
        /// </summary>
        public void ApplyComponentToCarSkills(ICar car)
        {
            switch (Type)
            {
                case ComponentType.Engine:
                    car.maxSpeed.currValue += (car.maxSpeed.maxValue - car.maxSpeed.baseValue) * _GetPercentageUpdateForSkill(CarSkillMap.TOP);
                    car.acceleration.currValue += (car.acceleration.maxValue - car.acceleration.baseValue) * _GetPercentageUpdateForSkill(CarSkillMap.ACC);
                    break;

                case ComponentType.Turbo:
                    car.maxSpeed.currValue += (car.maxSpeed.maxValue - car.maxSpeed.baseValue) * _GetPercentageUpdateForSkill(CarSkillMap.TOP);
                    car.acceleration.currValue += (car.acceleration.maxValue - car.acceleration.baseValue) * _GetPercentageUpdateForSkill(CarSkillMap.ACC);
                    break;

                case ComponentType.ERS_KERS:
                    car.maxSpeed.currValue += (car.maxSpeed.maxValue - car.maxSpeed.baseValue) * _GetPercentageUpdateForSkill(CarSkillMap.TOP);
                    car.acceleration.currValue += (car.acceleration.maxValue - car.acceleration.baseValue) * _GetPercentageUpdateForSkill(CarSkillMap.ACC);
                    break;

                case ComponentType.Transmission:
                    car.maxSpeed.currValue += (car.maxSpeed.maxValue - car.maxSpeed.baseValue) * _GetPercentageUpdateForSkill(CarSkillMap.TOP);
                    car.acceleration.currValue += (car.acceleration.maxValue - car.acceleration.baseValue) * _GetPercentageUpdateForSkill(CarSkillMap.ACC);
                    break;

                case ComponentType.Wings:
                    car.breaking.currValue += (car.breaking.maxValue - car.breaking.baseValue) * _GetPercentageUpdateForSkill(CarSkillMap.BRK);
                    car.grip.currValue += (car.grip.maxValue - car.grip.baseValue) * _GetPercentageUpdateForSkill(CarSkillMap.GRP);
                    break;

                case ComponentType.Suspension:
                    car.grip.currValue += (car.grip.maxValue - car.grip.baseValue) * _GetPercentageUpdateForSkill(CarSkillMap.GRP);
                    car.tyreWear.currValue += (car.tyreWear.maxValue - car.tyreWear.baseValue) * _GetPercentageUpdateForSkill(CarSkillMap.TIW);
                    break;

                case ComponentType.Brakes:
                    car.breaking.currValue += (car.breaking.maxValue - car.breaking.baseValue) * _GetPercentageUpdateForSkill(CarSkillMap.BRK);
                    car.grip.currValue += (car.grip.maxValue - car.grip.baseValue) * _GetPercentageUpdateForSkill(CarSkillMap.GRP);
                    break;

                case ComponentType.Bodywork:
                    car.grip.currValue += (car.grip.maxValue - car.grip.baseValue) * _GetPercentageUpdateForSkill(CarSkillMap.GRP);
                    car.maxSpeed.currValue += (car.maxSpeed.maxValue - car.maxSpeed.baseValue) * _GetPercentageUpdateForSkill(CarSkillMap.TOP);
                    break;

                case ComponentType.PitCrew:
                    car.reliability.currValue += (car.reliability.maxValue -  car.reliability.baseValue) * _GetPercentageUpdateForSkill(CarSkillMap.REL);
                    car.tyreWear.currValue += (car.tyreWear.maxValue - car.tyreWear.baseValue) * _GetPercentageUpdateForSkill(CarSkillMap.TIW);
                    // Pit stop time is set, not added: base minus the base-to-max gap scaled by
                    // Level over ComponentMaxLevel. With base 3.0, max 2.0 and level 2 of 4, it
                    // becomes 3.0 - 1.0 × 0.5 = 2.5.
                    car.pitStopTime.currValue = car.pitStopTime.baseValue - ((car.pitStopTime.baseValue - car.pitStopTime.maxValue) * ((float)this.Level / (float)(InstantiatedSingleton<GarageToolbox>.Instance.ComponentMaxLevel)));
                    break;

                case ComponentType.Cooling:
                    car.breaking.currValue += (car.breaking.maxValue - car.breaking.baseValue) * _GetPercentageUpdateForSkill(CarSkillMap.BRK);
                    car.maxSpeed.currValue += (car.maxSpeed.maxValue - car.maxSpeed.baseValue) * _GetPercentageUpdateForSkill(CarSkillMap.TOP);
                    break;

                case ComponentType.ECU:
                    car.maxSpeed.currValue += (car.maxSpeed.maxValue - car.maxSpeed.baseValue) * _GetPercentageUpdateForSkill(CarSkillMap.TOP);
                    car.acceleration.currValue += (car.acceleration.maxValue - car.acceleration.baseValue) * _GetPercentageUpdateForSkill(CarSkillMap.ACC);
                    break;

                case ComponentType.WeightReduction:
                    car.maxSpeed.currValue += (car.maxSpeed.maxValue - car.maxSpeed.baseValue) * _GetPercentageUpdateForSkill(CarSkillMap.TOP);
                    car.acceleration.currValue += (car.acceleration.maxValue - car.acceleration.baseValue) * _GetPercentageUpdateForSkill(CarSkillMap.ACC);
                    break;
            }
        }

        private float _GetPercentageUpdateForSkill(CarSkillMap sm)
        {
            // Level - 1 is the last index summed, so level 0 yields 0 and level n adds the first n
            // per-level values. The tier comes from the current user's team, which must exist.
            return InstantiatedSingleton<GarageDataConfigurator>.Instance.GetSkillPercentageIncrease(InstantiatedSingleton<UserState>.Instance.CurrentUser.Team.Tier, this.Type, this.Level - 1, sm);
        }
    }
}
