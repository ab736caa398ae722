/*
 * Holds the game's tunable settings in one ScriptableObject asset, together with small
 * serializable records that pair enum values or codes with colors, names, value ranges and
 * sprites. The static instance property loads the asset from Resources on first access and runs
 * Init, which indexes the PathItem entries by className and creates their folders.
 * GetPathForEntity then resolves file paths from that index. The other getters search the
 * inspector-filled lists in order and fall back to white, null or a fixed string when nothing
 * matches.
 */
using System.Collections.Generic;
using UnityEngine;
using System.IO;
using PrineFen.Teams;
using PrineFen.Garage;


[System.Serializable]
public class PathItem
{
    public enum RootDir { LocalDir, TempDir, StreamingAssestDir, AbsoluteDir, Resources }
    public string className;
    public RootDir rootDir;
    public string relativePath;

    /// <summary>
    /// Resolves relativePath against the chosen root. The leading '/' is trimmed because
    /// Path.Combine returns the second argument alone when it is rooted, which would drop the root
    /// folder: LocalDir with "/saves" gives persistentDataPath joined with "saves". Resources
    /// entries come back trimmed with no root, and AbsoluteDir falls to the default and returns
    /// relativePath unchanged.
    /// </summary>
    public string path
    {
        get
        {
            switch (rootDir)
            {
                case RootDir.LocalDir: return Path.Combine(Application.persistentDataPath, relativePath.TrimStart(new char[] { '/' }));
                case RootDir.TempDir: return Path.Combine(Application.temporaryCachePath, relativePath.TrimStart(new char[] { '/' }));
                case RootDir.StreamingAssestDir: return Path.Combine(Application.streamingAssetsPath, relativePath.TrimStart(new char[] { '/' }));
                case RootDir.Resources: return relativePath.TrimStart(new char[] { '/' });
                default: return relativePath;
            }
        }
    }
}

[System.Serializable]
public class PathSystem
{
    public PathItem[] pathItems;

}

[System.Serializable]
public class LiveryColorData
{
	public string code;
	public Color color;
}

[System.Serializable]
public class LevelClassColor
{
	public LevelClass classType;
	public Color color;
}

[System.Serializable]
public class DriverSkillLevelClass
{
	public int min;
	public int max;
	public LevelClass classType;

	/// <summary>
	/// Both bounds are inclusive: with min 10 and max 20, both 10 and 20 are in range and 21 is
	/// not.
	/// </summary>
	public bool IsInRange(int v)
	{
		if (v >= min && v <= max)
			return true;
		return false;
	}
}

[System.Serializable]
public class RadioOrderStartSet
{
	public string roId;
	public int quantity;
}

[System.Serializable]
public class TierNameMap
{
	public ChampionshipLevel tier;
	public string tierName;
}

[System.Serializable]
public class CarSkillIconMap
{
    public CarSkillMap skill;
    public Sprite icon;
}

[System.Serializable]
public class DriverBehaviorIconMap
{
    public DriverBehaviorType beh;
    public Sprite icon;
}

public class AppConfiguration : ScriptableObject
{
    public string appVersionNumber;
	public PathSystem pathSystem;
	public int qualifyDuration;
	public int numSectorOnRace;
	public float playbackTimeNormal;
	public float playbackTimeX2;
	public float playbackTimeX3;
    public float timeUnitDFP;
	public List<LiveryColorData> liveryColors;
	public List<LevelClassColor> levelClassColors;
	public List<DriverSkillLevelClass> driverSkillLevelClass;
	public List<RadioOrderStartSet> radioOrdersStarts;
	public List<TierNameMap> tierNamesMap;
    public List<CarSkillIconMap> carSkillIconMap;
    public List<DriverBehaviorIconMap> driverBehaviorIconMap;

	public Color baseUIColor;
	public int minAcademyTurnTraining;
	public int maxAcademyTurnTraining;
	public int maxDriverSkillValue;
	public int waitTimeUnlockSeat;
	public int numberOfDriverStars;
	public int pointOfSkillTraining;
    public Sprite defaultDecisionTimeSprite;
    public string defaultDecisionTimeName;

    public Sprite HCIcon;
    public Sprite SCIcon;
    public int HCTurnSkip;

	private Dictionary<string, PathItem> pathItems = new Dictionary<string, PathItem>();

	private static AppConfiguration singleton = null;

	/// <summary>
	/// Loads the asset on first access and calls Init once per successful load. If the asset is
	/// missing, it logs an error and returns null, and the next access tries the load again because
	/// singleton is still null.
	/// </summary>
	public static AppConfiguration instance
	{
		get
		{
			if (singleton == null) {
				
				singleton = (AppConfiguration)Resources.Load ("Configuration/ManagerialXConfiguration");
				if (singleton == null) {
                    Debug.LogError("ManagerialXConfiguration not exists!");
				} else {
					singleton.Init ();
				}
			}
			return singleton;
		}
	}

	/// <summary>
	/// Builds the className-to-PathItem index. For a duplicated className the first entry is kept
	/// and later ones only log a warning. Entries not rooted in Resources get a directory created
	/// at their resolved path, so files can later be written under it.
	/// </summary>
	private void Init()
	{
		foreach (PathItem p in pathSystem.pathItems) {
			if (!pathItems.ContainsKey (p.className)) {
				pathItems.Add (p.className, p);
				if (p.rootDir != PathItem.RootDir.Resources && !File.Exists(p.path)) {
					Directory.CreateDirectory (p.path);
				}
			} else {
                Debug.LogWarning(" Path for class :"+p.className+ " already defined!");
			}
		}
	}

    /// <summary>
    /// With className mapped to LocalDir "saves" and pathID "user.json", this returns
    /// persistentDataPath/saves/user.json. A null pathID becomes empty, which makes Path.Combine
    /// return the folder itself. An unknown className logs a warning and resolves pathID under
    /// persistentDataPath instead.
    /// </summary>
    public string GetPathForEntity(string className, string pathID = null)
	{
		if (pathID == null)
			pathID = string.Empty;
		if (pathItems.ContainsKey (className)) {
            return Path.Combine(pathItems[className].path, pathID);
		} else {
            Debug.LogWarning("File path for Class:"+className+" not founded in configuration file!");
			if (pathID != null)
				pathID = Path.Combine(Application.persistentDataPath , pathID);
			return pathID;
		}
	}

    /// <summary>
    /// Unknown class names report LocalDir, which matches the persistentDataPath fallback in
    /// GetPathForEntity.
    /// </summary>
    public PathItem.RootDir GetRootPathForEntity(string className)
	{
		if (pathItems.ContainsKey (className)) {
			return pathItems [className].rootDir;
		} else {
			return PathItem.RootDir.LocalDir;
		}
	}

	public Color GetLiveryColorByCode(string code)
	{
		LiveryColorData cc = liveryColors.Find (m => m.code == code);
		if (cc != null)
			return cc.color;
		
		return Color.white;
	}

	public Color GetLevelClassColor(LevelClass c)
	{
		LevelClassColor cc = levelClassColors.Find (cc2 => cc2.classType == c);
		if (cc != null)
			return cc.color;

		return Color.white;
	}

	/// <summary>
	/// Takes the first range in list order that contains skillValue, so with overlapping ranges the
	/// earlier entry wins, then maps its class to a color. If no range matches or the class has no
	/// color, the result is white.
	/// </summary>
	public Color GetDriverSkillLevelColor(int skillValue)
	{
		DriverSkillLevelClass dsc = driverSkillLevelClass.Find (ds => ds.IsInRange (skillValue));
		if (dsc != null)
			return GetLevelClassColor (dsc.classType);
		return Color.white;
	}

	public string GetTierName(ChampionshipLevel t)
	{
		for (int i = 0; i < tierNamesMap.Count; i++) {
			if (tierNamesMap [i].tier == t)
				return tierNamesMap [i].tierName;
		}
		return "Undefined Tier";
	}

    /// <summary>
    /// The comparison ignores case, so "hc" and "HC" both give HCIcon, and any other string gives
    /// SCIcon.
    /// </summary>
    public Sprite GetCurrencySprite(string currency)
    {
        if (currency.ToUpperInvariant() == "HC")
            return HCIcon;
        return SCIcon;
    }

    /// <summary>
    /// Returns null when no entry maps the skill, so callers must handle a missing icon.
    /// GetDriverBehaviorIcon follows the same rule.
    /// </summary>
    public Sprite GetCarSkillIcon(CarSkillMap skill)
    {
        Sprite retIcon = null;
        CarSkillIconMap map = carSkillIconMap.Find(cs => cs.skill == skill);
        if (map != null)
            retIcon = map.icon;
        return retIcon;
    }

    public Sprite GetDriverBehaviorIcon(DriverBehaviorType t)
    {
        Sprite retIcon = null;
        DriverBehaviorIconMap map = driverBehaviorIconMap.Find(db => db.beh == t);
        if (map != null)
            retIcon = map.icon;
        return retIcon;
    }

}
