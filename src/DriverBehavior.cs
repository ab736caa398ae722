/*
 * Base for driver styles that adjust a car's stats and scale tyre wear; Make maps a style type to
 * its subclass, and any type other than PUSH or PRESERVE gets the neutral style.
 */
using System;
using UnityEngine;
using PrineFen.Garage;

public abstract class DriverBehavior
{
    protected DriverBehaviorType _type;
    protected DriverBehaviorData _data;

    public DriverBehaviorType Type
    {
        get
        {
            return this._type;
        }
    }

    public static DriverBehavior Make(DriverBehaviorType t)
    {
        switch (t)
        {
            case DriverBehaviorType.PUSH:
                return new PushDriverBehavior();
            case DriverBehaviorType.PRESERVE:
                return new PreserveDriverBehavior();
            default:
                return new NeutralDriverBehavior();
        }
    }

    /// <summary>
    /// Needs a public parameterless constructor; the subclasses shown load their data from
    /// DriverBehaviorConfigurator.Instance when constructed.
    /// </summary>
    public static T Make<T>() where T : DriverBehavior, new()
    {
        return new T();
    }

    public abstract void ApplyBehavior(DriverBehaviorInput input);

    public abstract float GetDriverBehaviorWorn(Tyres input);


    public DriverBehavior(){}

    public DriverBehavior(DriverBehaviorType t) {
        this._type = t;
    }
}
