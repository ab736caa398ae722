/*
 * Holds one academy skill entry. The data constructor fills it from a JSON-derived dictionary, and
 * ToDictionary writes it back with the same underscore-prefixed keys, so the two methods
 * round-trip.
 */
using PrineFen;
using PrineFen.TeamMembers;
using System;
using System.Collections.Generic;

public class AcademyDataItem : JsonSerializableModel
{
  private string _id;
  private SkillType _type;
  private string _quality;
  private float _improvement;
  private Int32 _sc;
  private Int32 _turnsToUnlock;

  public AcademyDataItem()
  {
  }
  public AcademyDataItem(Dictionary<string, object> data)
  {
    FromDictionary(data);
  }
  public string Id
  {
    get
    {
      return _id;
    }
  }

  public SkillType SkillType
  {
    get
    {
      return _type;
    }
  }

  public string Quality
  {
    get
    {
      return _quality;
    }
  }

  public float Improvement
  {
    get
    {
      return _improvement;
    }
  }

  public Int32 SCReward
  {
    get
    {
      return _sc;
    }
  }

  public Int32 TurnsToUnlock
  {
    get
    {
      return _turnsToUnlock;
    }
  }

  public override Dictionary<string, object> ToDictionary()
  {
    Dictionary<string, object> data = new Dictionary<string, object>();
    data["_id"] = _id;
    // The enum is stored by name, matching the Enum.Parse in FromDictionary.
    data["_type"] = _type.ToString();
    data["_quality"] = _quality;
    data["_improvement"] = _improvement;
    data["_sc"] = _sc;
    data["_turnsToUnlock"] = _turnsToUnlock;
    return data;
  }

  /// <summary>
  /// Every key must be present, because a missing one makes the dictionary indexer throw, and a
  /// _type name that is not a SkillType member makes Enum.Parse throw. Numbers go through Convert,
  /// so integral or floating JSON values both work; for example, 2.0 becomes 2 for _sc.
  /// </summary>
  public override void FromDictionary(Dictionary<string, object> data)
  {
    _id = Convert.ToString(data["_id"]);
    _type = (SkillType)Enum.Parse(typeof(SkillType), Convert.ToString(data["_type"]));
    _quality = Convert.ToString(data["_quality"]);
    _improvement = Convert.ToSingle(data["_improvement"]);
    _sc = Convert.ToInt32(data["_sc"]);
    _turnsToUnlock = Convert.ToInt32(data["_turnsToUnlock"]);
  }
}
