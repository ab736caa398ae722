/*
 * Holds the championship list as a singleton. Awake fills champInfoRows from
 * ScriptCreateChampData. Lookups by id go through a dictionary that is built from those rows on
 * first use. GetNextEssentialChampionship scans the rows in list order and falls back to a lookup
 * of one fixed id.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

[System.Serializable]
public class ChampsData : IxvoZo.InstantiatedSingleton<ChampsData>
{

    [SerializeField]
    [HideInInspector]
    public List<ChampInfo> champInfoRows;

    /// <summary>
    /// Cache behind champTable. It stays null until the first lookup, then is built once and kept.
    /// </summary>
    private Dictionary<string, ChampInfo> _champTable = null;

    private Dictionary<string, ChampInfo> champTable
    {
        get
        {
            if (_champTable == null)
            {
                _champTable = new Dictionary<string, ChampInfo>();

                foreach (ChampInfo ci in champInfoRows)
                {

                    // A duplicate id keeps the first row and only logs a warning, so later rows
                    // with the same id can't be found by id.
                    if (!_champTable.ContainsKey(ci.id))
                    {
                        _champTable.Add(ci.id, ci);
                    }
                    else
                    {
                        Debug.LogWarning(" Championship with name:" + ci.id + " is already defined!");
                    }
                }
            }

            return _champTable;
        }
    }


    public void InitInstance()
    {
        champInfoRows = new ScriptCreateChampData().Create();
    }

    protected override void Awake()
    {
        base.Awake();
        InitInstance();
    }

    public ChampInfo GetChampionshipInfoWithID(string id)
    {
        if (champTable.ContainsKey(id))
        {
            return champTable[id];
        }
        else
        {
            Debug.LogWarning("Championship with id:" + id + " not exists!");
        }

        return null;
    }

    public ChampInfo GetNextEssentialChampionship(string current = null)
    {

        // This is the fallback when no row qualifies. If that id is missing too, the lookup logs a
        // warning and this method returns null.
        ChampInfo returnValue = GetChampionshipInfoWithID("t01_c01");

        foreach (ChampInfo ci in champInfoRows)
        {

            // Takes the first essential row, in list order, whose id differs from current. With
            // current null, any essential row matches.
            if (ci.essential && ci.id != current)
            {
                returnValue = ci;
                break;
            }
        }

        return returnValue;
    }

}
