/*
 * Applies garage actions to components and keeps the GarageComponentReadyAction turn action in
 * step with whether any component is waiting to be installed. Upgrades, installs and
 * single-component time decreases go straight to the component found by its type. Advancing all
 * components walks the Power, Efficiency and Chassis areas and requests the ready action when one
 * of them has just become Developed. Installing removes that action from the turn queue once no
 * Developed component remains.
 */
using DradeVio.Interfaces;
using PrineFen.Garage;
using PrineFen.TeamMembers;
using IxvoZo;

namespace DradeVio.Garage
{
    public class GaragesController: IGaragesController
    {
        public bool UpgradeComponent(IGarage garage, ComponentType type)
        {
            return garage.GetComponent(type).Upgrade();
        }
        public bool InstallComponent(IGarage garage, ComponentType type)
        {
            bool retVal = garage.GetComponent(type).Install();
            // Checked after the install, so the component just installed no longer counts. Any
            // other component that is still Developed keeps the action queued.
            if (!HasSomeComponentDeveloped(garage))
            {
                InstantiatedSingleton<TurnController>.Instance.RemoveTurnActionQueue("GarageComponentReadyAction");
            }
            return retVal;
        }
        public void DecreaseComponentDevelopmentTime(IGarage garage, ComponentType type, bool setToZero = false)
        {
            garage.GetComponent(type).DecreaseDevelopmentTime(setToZero);
        }
        public void DecreaseAllComponentsDevelopmentTime(IGarage garage, bool setToZero = false)
        {
            bool componentReady = false;
            
            IAreaOfDevelopment AOD = garage.GetAOD(SkillType.Power);
            foreach (IGarageComponent component in AOD.GetComponents(true))
            {
                ComponentStatus previousStatus = component.Status;
                component.DecreaseDevelopmentTime(setToZero);
                // Only a change into Developed during this call sets the flag. A component that
                // was already Developed before the decrease leaves the flag as it was.
                componentReady |= component.Status == ComponentStatus.Developed && component.Status != previousStatus;
            }

            AOD = garage.GetAOD(SkillType.Efficiency);
            foreach (IGarageComponent component in AOD.GetComponents(true))
            {
                ComponentStatus previousStatus = component.Status;
                component.DecreaseDevelopmentTime(setToZero);
                componentReady |= component.Status == ComponentStatus.Developed && component.Status != previousStatus;
            }

            AOD = garage.GetAOD(SkillType.Chassis);
            foreach (IGarageComponent component in AOD.GetComponents(true))
            {
                ComponentStatus previousStatus = component.Status;
                component.DecreaseDevelopmentTime(setToZero);
                componentReady |= component.Status == ComponentStatus.Developed && component.Status != previousStatus;
            }
            // One ready action is requested per call, however many components finished.
            if (componentReady)
            {
                TurnEventAction.GetInstance<GarageComponentReadyAction>("GarageComponentReadyAction");
            }
        }
        public bool HasAllComponentInstalled(IGarage garage)
        {
            // True for a garage with no components, and false as soon as one component is not
            // Installed.
            bool retVal= true;
            var components = garage.GetComponents();
            foreach (var component in components)
            {
                if (component.Status != ComponentStatus.Installed)
                {
                    retVal = false;
                    break;
                }
            }
            return retVal;
        }
        public bool HasSomeComponentDeveloped(IGarage garage)
        {
            // False for a garage with no components.
            bool retVal= false;
            var components = garage.GetComponents();
            foreach (var component in components)
            {
                if (component.Status == ComponentStatus.Developed)
                {
                    retVal = true;
                    break;
                }
            }
            return retVal;
        }
    }
}
