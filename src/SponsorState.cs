/*
 * Keeps the player's sponsor data in a persisted singleton: the signed main, driver and
 * constructor sponsors and the cached offer lists for each kind, converted to and from JSON with
 * Unity's JsonUtility. Outside the class the signed sponsors change only through the Update
 * methods or Clear. The offer lists have public setters, which the controller uses to cache new
 * offers and to drop them after signing or at a new season.
 */
using PrineFen.Sponsor;
using PrineFen.Teams;
using IxvoZo;
using Persistance;
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// JsonUtility writes the protected fields because of SerializeField, and the field names are the
/// JSON keys, so renaming one leaves that value unread in saves written earlier.
/// </summary>
[Serializable]
public class SponsorState : InstantiatedSingleton<SponsorState>, PersistanceJSONInterface
{
    [SerializeField]
    protected MainSponsor _mainSponsor;

    [SerializeField]
    protected SecondarySponsorPilot _secondarySponsorPilot;

    [SerializeField]
    protected SecondarySponsorConstructor _secondarySponsorConstructor;

    [SerializeField]
    protected List<MainSponsor> _generatedMainSponsors;

    [SerializeField]
    protected List<SecondarySponsorConstructor> _generatedConstructorSponsors;

    [SerializeField]
    protected List<SecondarySponsorPilot> _generatedDriverSponsors;

    public MainSponsor mainSponsor
    {
        get
        {
            return _mainSponsor;
        }
        protected set
        {
            _mainSponsor = value;
        }
    }

    public SecondarySponsorPilot secondarySponsorPilot
    {
        get
        {
            return _secondarySponsorPilot;
        }
        protected set
        {
            _secondarySponsorPilot = value;
        }
    }

    public SecondarySponsorConstructor secondarySponsorConstructor
    {
        get
        {
            return _secondarySponsorConstructor;
        }
        protected set
        {
            _secondarySponsorConstructor = value;
        }
    }

    public List<MainSponsor> GeneratedMainSponsor {
        get {
            return _generatedMainSponsors;
        }
        set {
            _generatedMainSponsors = value;
        }
    }
    public List<SecondarySponsorConstructor> GeneratedConstructorSponsors {
        get {
            return _generatedConstructorSponsors;
        }
        set {
            _generatedConstructorSponsors = value;
        }
    }
    public List<SecondarySponsorPilot> GeneratedDriverSponsors {
        get {
            return _generatedDriverSponsors;
        }
        set {
            _generatedDriverSponsors = value;
        }
    }

    public void UpdateMainSponsor(MainSponsor mainSponsor)
    {
        this.mainSponsor = mainSponsor;
    }

    public void UpdateSecondarySponsorConstructor(SecondarySponsorConstructor secondarySponsor)
    {
        this.secondarySponsorConstructor = secondarySponsor;
    }

    public void UpdateSecondarySponsorPilot(SecondarySponsorPilot secondarySponsor)
    {
        this.secondarySponsorPilot = secondarySponsor;
    }
    
    /// <summary>
    /// A sponsor counts as set only with a non-empty id, so a sponsor object with a null or empty
    /// id reads as no contract. The controller relies on this before comparing or reading ids.
    /// </summary>
    public bool IsMainSponsorSetted {
        get {
            return mainSponsor != null && !string.IsNullOrEmpty(mainSponsor.id);
        }
    }

    public bool IsConstructorSponsorSetted {
        get {
            return secondarySponsorConstructor != null && !string.IsNullOrEmpty(secondarySponsorConstructor.id);
        }
    }

     public bool IsDriverSponsorSetted {
        get {
            return secondarySponsorPilot != null && !string.IsNullOrEmpty(secondarySponsorPilot.id);
        }
    }

    /// <summary>
    /// Empties all six slots, then either saves the empty state or, with delete true, removes its
    /// saved copy.
    /// </summary>
    public void Clear(bool delete = false)
    {
        this.mainSponsor = null;
        this.GeneratedMainSponsor = null;
        this.secondarySponsorConstructor = null;
        this.GeneratedConstructorSponsors = null;
        this.secondarySponsorPilot = null;
        this.GeneratedDriverSponsors = null;

        if (!delete)
        {
            SerializeExtension.Save(this);
        }
        else
        {
            SerializeExtension.Delete(this);
        }
    }

    #region PersistanceJSONInterface Interface

    /// <summary>
    /// Fixed path id; SetPathID below ignores its argument, so this id cannot change.
    /// </summary>
    public string GetPathID()
    {
        return "SponsorsState";
    }

    public void SetPathID(string id)
    { }

    public string GetJSONString()
    {
        // The true flag pretty-prints the JSON.
        return JsonUtility.ToJson(this, true);
    }

    public void DeserializeJSON(string jsonString)
    {
        // FromJsonOverwrite fills this existing singleton in place instead of creating a new
        // object, and fields missing from the JSON keep their current values.
        JsonUtility.FromJsonOverwrite(jsonString, this);
    }

    #endregion
}
