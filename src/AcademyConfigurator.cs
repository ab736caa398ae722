/*
 * Parses a JSON document whose "data" array holds skill entries into a table keyed by SkillType,
 * then serves entries by type or at random. InitData must run before either getter, since both
 * read the table it builds.
 */
using PrineFen.Academy;
using IPMiniJSON;
using PrineFen;
using PrineFen.TeamMembers;
using System.Collections.Generic;
using System;

public class AcademyConfigurator : IxvoZo.InstantiatedSingleton<AcademyConfigurator>
{
  private Dictionary<SkillType, AcademyDataItem> _items;

  public void InitData(string serializedData)
  {
    Dictionary<string, object> objList = (Dictionary<string, object>)Json.Deserialize(serializedData);
    List<object> items = (List<object>)objList["data"];
    _items = new Dictionary<SkillType, AcademyDataItem>();
    for (int i = 0; i < items.Count; i++)
    {
      Dictionary<string, object> item = (Dictionary<string, object>)items[i];
      AcademyDataItem newSkill = new AcademyDataItem(item);
      // Add throws on a second entry with the same SkillType, so each type may appear only once in
      // the data array.
      _items.Add(newSkill.SkillType, newSkill);
    }
  }

  public AcademyDataItem GetSkill(SkillType t)
  {
    if (_items.ContainsKey(t))
    {
      return _items[t];
    }
    else
    {
      // Unknown types fall back to the Attack entry; if Attack is also absent, this indexer throws
      // KeyNotFoundException.
      return _items[SkillType.Attack];
    }
  }

  public AcademyDataItem GetRandomSkill()
  {
    SkillType[] a = new SkillType[_items.Keys.Count];
    _items.Keys.CopyTo(a, 0);

    int r = UnityEngine.Random.Range(0, a.Length);
    return _items[a[r]];
  }

}
