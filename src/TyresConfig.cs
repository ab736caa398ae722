/*
 * Loads the tyre tuning asset from Resources once and answers lookups from it. On first use the
 * designer lists become dictionaries keyed by compound and weather; Init forces both to be built.
 * Missing entries fall back to a wear amp of 0 and a factor of 1, so an unconfigured combination
 * adds no weather wear and leaves the rate unscaled.
 */
using UnityEngine;
using System.Collections.Generic;
using PrineFen.Garage;

[System.Serializable]
public class TyresImageData
{
    public PrineFen.Garage.CompoundType tyresType;
    public Color                        color;
    public Sprite                       sprite;
    public string                       name;
}

public class TyresConfig: ScriptableObject {
    public List<TyresFactor> factorList;
    public List<TyresSpec> specsList;
    public List<TyresImageData> tyresColors;

	// No, I didn't use Dictionary for designers :(. But, this is how Unity3D serialize stuff.
	private Dictionary<CompoundType, Dictionary<RaceWeatherCondition, TyresSpec>> _tyresConfig;
	/// <summary>
	/// Built lazily from factorList. The first factor per compound wins, and later duplicates are
	/// ignored.
	/// </summary>
	private Dictionary<CompoundType, float> _compoundFactor;
    /// <summary>
    /// Wear at or above this value starts the linear penalty in Tyres._ApplyPerformanceOverWorn.
    /// With 75 and WORN_MAX 100, wear 90 gives 0.6 × 0.2 = 12% off.
    /// </summary>
    public float WORN_UP_PERFORMANCE = 75.0f;
    public float WORN_FACTOR_PROGRESSION = 1.5f;
	public float CAPPED_SPEED_ON_WORN = 0.2f;
	public float CAPPED_SPEED_ON_OVER_WORN = 0.2f;
	/// <summary>
	/// Wear is clamped to WORN_MAX. Only once it reaches that value does further wear go to
	/// over-wear, which is capped at OVERWORN_MAX, where the flat over-worn penalty applies.
	/// </summary>
	public float WORN_MAX = 100.0f;
	public float OVERWORN_MAX = 30.0f;

    private TyresConfig(){}
	private static TyresConfig singleton = null;
	
	public static TyresConfig Instance
	{
		get {
			if(singleton == null)
			{
				// Cached after the first successful load. If the asset is missing, the error is
				// logged, null is returned, and the next access tries the load again.
				singleton = Resources.Load<TyresConfig>("Configuration/TyresConfiguration");
				
				if (singleton == null)
				{
					Debug.LogError("TyresConfiguration not exists!");
				}
			}
			
			return singleton;
		}
	}
	
    protected Dictionary<CompoundType, Dictionary<RaceWeatherCondition, TyresSpec>> tyresConfig
	{
		get 
		{
			if (this._tyresConfig == null)
			{
				this._tyresConfig = new Dictionary<CompoundType, Dictionary<RaceWeatherCondition, TyresSpec>>();
				
				foreach (TyresSpec tyre in this.specsList)
				{
					if (!this._tyresConfig.ContainsKey(tyre.compound))
					{
						this._tyresConfig[tyre.compound] = new Dictionary<RaceWeatherCondition, TyresSpec>();
					}

					this._tyresConfig[tyre.compound][tyre.weatherCondition] = tyre;
				}
			}

			return this._tyresConfig;
		}
	}

	protected Dictionary<CompoundType, float> compoundFactor
	{
		get 
		{
			if (this._compoundFactor == null)
			{
				this._compoundFactor = new Dictionary<CompoundType, float>();

				foreach (TyresFactor factor in this.factorList)
				{
					if (!this._compoundFactor.ContainsKey(factor.compound))
					{
						this._compoundFactor[factor.compound] = factor.wornFactor;
					}
				}
			}
			
			return this._compoundFactor;
		}
	}

	/// <summary>
	/// Reading both properties builds the lookup tables now instead of on the first GetWornAmp or
	/// GetTyresFactor call.
	/// </summary>
	public void Init()
	{
		Dictionary<CompoundType, Dictionary<RaceWeatherCondition, TyresSpec>> _bikeConfig = this.tyresConfig;
		Dictionary<CompoundType, float> _upgradeFactor = this.compoundFactor;
	}

    public float GetWornAmp(CompoundType compound, RaceWeatherCondition raceCondition)
    {
        // Both the compound and the weather must be present; otherwise the amp is 0 and
        // WornWeather reduces to distance × rate.
        if (tyresConfig.ContainsKey(compound) && tyresConfig[compound].ContainsKey(raceCondition))
        {
            return tyresConfig[compound][raceCondition].wornAmp;
        }

        return 0.0f;
    }

	public float GetTyresFactor(CompoundType compound)
	{
		if (compoundFactor.ContainsKey (compound))
		{
			return compoundFactor[compound];
		}
		
		// A factor of 1 leaves the wear rate passed to the tyre constructors unchanged.
		return 1.0f;
	}

    public TyresImageData GetTyresColor(CompoundType type)
    {
        // Returns the first entry for the type, or null when none matches, as List.Find does.
        TyresImageData imgData = tyresColors.Find((TyresImageData tt) => {
            return tt.tyresType == type;
        });


        return imgData;
    }
}
