/*
 * Coordinates the player's sponsor offers and contracts, keeping everything in the SponsorState
 * singleton and saving it after each change. Offers for main, constructor and driver sponsors are
 * generated three at a time (Easy, Medium, Hard) and cached in SponsorState until a sponsor of
 * that kind is signed or a new season drops them, and each batch avoids ids already offered or
 * signed. Init must run once to hook turn changes, which count down the main contract and queue
 * its expiry action. Signing a sponsor or the main contract expiring raises the matching change
 * event for listeners.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using PrineFen.Sponsor;
using PrineFen.Teams;
using Persistance;
using IxvoZo;

public class SponsorController : InstantiatedSingleton<SponsorController>
{
    /// <summary>
    /// Set by Init so that a second call does not add the turn handler to changeTurnEvent again.
    /// </summary>
    private bool _initialized;

    public event Action OnMainSponsorChange;
    public event Action OnConstructorSponsorChange;
    public event Action OnDriverSponsorChange;

    protected override void Awake()
    {
        base.Awake();
        
    }

    /// <summary>
    /// Counts down the signed main contract on each turn change, but holds a contract at one turn
    /// left when the new turn is a FourthTurn. Example: 3 turns left becomes 2, then 1, and
    /// reaching 1 queues ExpireMainSponsor with the sponsor's name; a FourthTurn then leaves it at
    /// 1, while any other turn takes it to 0 without queueing again.
    /// </summary>
    private void TurnController_Instance_changeTurnEvent(Turn newTurn)
    {
        if (InstantiatedSingleton<SponsorState>.Instance.IsMainSponsorSetted)
        {
            if (InstantiatedSingleton<SponsorState>.Instance.mainSponsor.turnsLeft != 1 || typeof(FourthTurn) != newTurn.GetType())
            {
                InstantiatedSingleton<SponsorState>.Instance.mainSponsor.DecreaseTurn();

                // The set check is repeated so that turnsLeft is only read while a sponsor is
                // still present after DecreaseTurn.
                if (InstantiatedSingleton<SponsorState>.Instance.IsMainSponsorSetted && InstantiatedSingleton<SponsorState>.Instance.mainSponsor.turnsLeft == 1)
                {
                    TurnEventAction.GetInstance<SponsorExpireAction>("ExpireMainSponsor", 0, new SponsorExpireAction.SponsorExpireTurnActionData(InstantiatedSingleton<SponsorState>.Instance.mainSponsor.name));
                }
            }
        }
    }

    /// <summary>
    /// Until this runs, turn changes do not count down the main contract; repeat calls do nothing.
    /// </summary>
    public void Init()
    {
        if (!_initialized)
        {
            InstantiatedSingleton<TurnController>.Instance.changeTurnEvent += TurnController_Instance_changeTurnEvent;

            if (InstantiatedSingleton<SponsorState>.Instance.IsMainSponsorSetted)
            {
                // A main sponsor already in SponsorState, such as one loaded from the save, was
                // not signed through SetMainSponsor, so its expiry event is hooked here; removing
                // the handler first keeps it from being attached twice.
                InstantiatedSingleton<SponsorState>.Instance.mainSponsor.eventContractExpired -= MainSponsor_eventContractExpired;
                InstantiatedSingleton<SponsorState>.Instance.mainSponsor.eventContractExpired += MainSponsor_eventContractExpired;
            }

            _initialized = true;
        }
    }

    protected override void OnDestroy()
    {
        // The check avoids reaching for a TurnController instance when none exists during
        // teardown.
        if (InstantiatedSingleton<TurnController>.IsInstanced())
        {
            InstantiatedSingleton<TurnController>.Instance.changeTurnEvent -= TurnController_Instance_changeTurnEvent;
        }

        base.OnDestroy();
    }


    /// <summary>
    /// Returns the cached main offers, generating and saving three only when the cache is null or
    /// empty, so repeated calls show the same offers until SetMainSponsor or ResetSponsorNewSeason
    /// clears them. The returned list is the one held by SponsorState.
    /// </summary>
    public List<PrineFen.Sponsor.MainSponsor> GetMainSponsorOffers(UserState user)
    {
        if (InstantiatedSingleton<SponsorState>.Instance.GeneratedMainSponsor == null || InstantiatedSingleton<SponsorState>.Instance.GeneratedMainSponsor.Count == 0)
        {
            List<PrineFen.Sponsor.MainSponsor> list = new List<PrineFen.Sponsor.MainSponsor>();

            // One generator serves all three picks, and its exclusion list starts from every id
            // already offered or signed.
            MainOfferGenerator generator = new MainOfferGenerator(GetExcludedIdFromGeneration());
            list.Add(generator.GetSponsorOffer(user, SponsorDataConf.SponsorDataConfDifficulty.Easy));
            list.Add(generator.GetSponsorOffer(user, SponsorDataConf.SponsorDataConfDifficulty.Medium));
            list.Add(generator.GetSponsorOffer(user, SponsorDataConf.SponsorDataConfDifficulty.Hard));

            InstantiatedSingleton<SponsorState>.Instance.GeneratedMainSponsor = list;
            // Saving at once means a reload finds the cache filled and returns these same offers.
            SerializeExtension.Save(InstantiatedSingleton<SponsorState>.Instance);
        }

        return InstantiatedSingleton<SponsorState>.Instance.GeneratedMainSponsor;
    }

    /// <summary>
    /// Same cache-or-generate rule as GetMainSponsorOffers, for constructor sponsors.
    /// </summary>
    public List<PrineFen.Sponsor.SecondarySponsorConstructor> GetConstructorOffers(UserState user)
    {
        if (InstantiatedSingleton<SponsorState>.Instance.GeneratedConstructorSponsors == null || InstantiatedSingleton<SponsorState>.Instance.GeneratedConstructorSponsors.Count == 0)
        {
            List<PrineFen.Sponsor.SecondarySponsorConstructor> list = new List<PrineFen.Sponsor.SecondarySponsorConstructor>();
            ConstructorOfferGenerator generator = new ConstructorOfferGenerator(GetExcludedIdFromGeneration());
            list.Add(generator.GetSponsorOffer(user, SponsorDataConf.SponsorDataConfDifficulty.Easy));
            list.Add(generator.GetSponsorOffer(user, SponsorDataConf.SponsorDataConfDifficulty.Medium));
            list.Add(generator.GetSponsorOffer(user, SponsorDataConf.SponsorDataConfDifficulty.Hard));

            InstantiatedSingleton<SponsorState>.Instance.GeneratedConstructorSponsors = list;
            SerializeExtension.Save(InstantiatedSingleton<SponsorState>.Instance);
        }

        return InstantiatedSingleton<SponsorState>.Instance.GeneratedConstructorSponsors;
    }

    /// <summary>
    /// Same cache-or-generate rule as GetMainSponsorOffers, for driver sponsors.
    /// </summary>
    public List<PrineFen.Sponsor.SecondarySponsorPilot> GetPilotOffers(UserState user)
    {
        if (InstantiatedSingleton<SponsorState>.Instance.GeneratedDriverSponsors == null || InstantiatedSingleton<SponsorState>.Instance.GeneratedDriverSponsors.Count == 0)
        {
            List<PrineFen.Sponsor.SecondarySponsorPilot> list = new List<PrineFen.Sponsor.SecondarySponsorPilot>();
            PilotOfferGenerator generator = new PilotOfferGenerator(GetExcludedIdFromGeneration());
            list.Add(generator.GetSponsorOffer(user, SponsorDataConf.SponsorDataConfDifficulty.Easy));
            list.Add(generator.GetSponsorOffer(user, SponsorDataConf.SponsorDataConfDifficulty.Medium));
            list.Add(generator.GetSponsorOffer(user, SponsorDataConf.SponsorDataConfDifficulty.Hard));

            InstantiatedSingleton<SponsorState>.Instance.GeneratedDriverSponsors = list;
            SerializeExtension.Save(InstantiatedSingleton<SponsorState>.Instance);
        }

        return InstantiatedSingleton<SponsorState>.Instance.GeneratedDriverSponsors;
    }

    /// <summary>
    /// Gathers the ids of every cached offer of all three kinds plus each signed sponsor, skipping
    /// null lists and unset sponsors. Duplicates are kept, and the list is empty when nothing is
    /// stored. Example: cached main offers A, B, C and a signed driver sponsor D give A, B, C, D.
    /// </summary>
    public List<string> GetExcludedIdFromGeneration()
    {

        List<string> excluded = new List<string>();

        if (InstantiatedSingleton<SponsorState>.Instance.GeneratedMainSponsor != null && InstantiatedSingleton<SponsorState>.Instance.GeneratedMainSponsor.Count > 0)
        {
            foreach (PrineFen.Sponsor.MainSponsor sponsor in InstantiatedSingleton<SponsorState>.Instance.GeneratedMainSponsor)
            {
                excluded.Add(sponsor.id);
            }
        }

        if (InstantiatedSingleton<SponsorState>.Instance.GeneratedConstructorSponsors != null && InstantiatedSingleton<SponsorState>.Instance.GeneratedConstructorSponsors.Count > 0)
        {
            foreach (PrineFen.Sponsor.SecondarySponsorConstructor sponsor in InstantiatedSingleton<SponsorState>.Instance.GeneratedConstructorSponsors)
            {
                excluded.Add(sponsor.id);
            }
        }

        if (InstantiatedSingleton<SponsorState>.Instance.GeneratedDriverSponsors != null && InstantiatedSingleton<SponsorState>.Instance.GeneratedDriverSponsors.Count > 0)
        {
             foreach (PrineFen.Sponsor.SecondarySponsorPilot sponsor in InstantiatedSingleton<SponsorState>.Instance.GeneratedDriverSponsors)
             {
                excluded.Add(sponsor.id);
            }
        }

        if (InstantiatedSingleton<SponsorState>.Instance.mainSponsor != null && !string.IsNullOrEmpty(InstantiatedSingleton<SponsorState>.Instance.mainSponsor.id))
        {
            excluded.Add(InstantiatedSingleton<SponsorState>.Instance.mainSponsor.id);
        }

        if (InstantiatedSingleton<SponsorState>.Instance.secondarySponsorConstructor != null && !string.IsNullOrEmpty(InstantiatedSingleton<SponsorState>.Instance.secondarySponsorConstructor.id))
        {
            excluded.Add(InstantiatedSingleton<SponsorState>.Instance.secondarySponsorConstructor.id);
        }

        if (InstantiatedSingleton<SponsorState>.Instance.secondarySponsorPilot != null && !string.IsNullOrEmpty(InstantiatedSingleton<SponsorState>.Instance.secondarySponsorPilot.id))
        {
            excluded.Add(InstantiatedSingleton<SponsorState>.Instance.secondarySponsorPilot.id);
        }

        return excluded;
    }

    /// <summary>
    /// Picks uniformly among configuration entries whose tier equals the numeric value of the
    /// team's tier and whose difficulty matches. At least one such entry must exist, since an empty
    /// match leaves no valid index.
    /// </summary>
    public SponsorDataConf GetRandomSponsorByDiffAndTier(SponsorDataConf.SponsorDataConfDifficulty diff, ChampionshipLevel tier)
    {
        List<SponsorDataConf> choosableSponsors = 
            SponsorConfiguration.Instance.sponsorsData.FindAll(x => x.tier == (int)tier && x.difficulty == diff);

        return choosableSponsors[UnityEngine.Random.Range(0, choosableSponsors.Count)];
    }


    /// <summary>
    /// Signing the sponsor already held (same id) does nothing. Otherwise the contract is replaced,
    /// its expiry is hooked, and the main offer cache is dropped so that the next request generates
    /// fresh offers. The state is then saved and listeners are told.
    /// </summary>
    public void SetMainSponsor(MainSponsor sponsor)
    {
        if (!InstantiatedSingleton<SponsorState>.Instance.IsMainSponsorSetted || sponsor.id != InstantiatedSingleton<SponsorState>.Instance.mainSponsor.id)
        {
            InstantiatedSingleton<SponsorState>.Instance.UpdateMainSponsor(sponsor);
            InstantiatedSingleton<SponsorState>.Instance.mainSponsor.eventContractExpired += MainSponsor_eventContractExpired;

            InstantiatedSingleton<SponsorState>.Instance.GeneratedMainSponsor = null;
            SerializeExtension.Save(InstantiatedSingleton<SponsorState>.Instance);

            if (OnMainSponsorChange != null)
            {
                OnMainSponsorChange();
            }
        }
    }

    /// <summary>
    /// Ends the main contract when the sponsor reports expiry, saves, and notifies the same
    /// listeners as signing does.
    /// </summary>
    void MainSponsor_eventContractExpired(GenericSponsor sponsor)
    {
        InstantiatedSingleton<SponsorState>.Instance.UpdateMainSponsor(null);
        SerializeExtension.Save(InstantiatedSingleton<SponsorState>.Instance);

        if (OnMainSponsorChange != null)
        {
            OnMainSponsorChange();
        }
    }

    /// <summary>
    /// Works like SetMainSponsor for the constructor slot but attaches no expiry handler.
    /// </summary>
    public void SetConstructorSponsor(SecondarySponsorConstructor sponsor)
    {
        if (!InstantiatedSingleton<SponsorState>.Instance.IsConstructorSponsorSetted || sponsor.id != InstantiatedSingleton<SponsorState>.Instance.secondarySponsorConstructor.id)
        {
            InstantiatedSingleton<SponsorState>.Instance.UpdateSecondarySponsorConstructor(sponsor);

            InstantiatedSingleton<SponsorState>.Instance.GeneratedConstructorSponsors = null;
            SerializeExtension.Save(InstantiatedSingleton<SponsorState>.Instance);

            if (OnConstructorSponsorChange != null)
            {
                OnConstructorSponsorChange();
            }
        }
    }

    /// <summary>
    /// Works like SetMainSponsor for the driver slot but attaches no expiry handler.
    /// </summary>
    public void SetDriverSponsor(SecondarySponsorPilot sponsor)
    {
        if (!InstantiatedSingleton<SponsorState>.Instance.IsDriverSponsorSetted || sponsor.id != InstantiatedSingleton<SponsorState>.Instance.secondarySponsorPilot.id)
        {
            InstantiatedSingleton<SponsorState>.Instance.UpdateSecondarySponsorPilot(sponsor);

            InstantiatedSingleton<SponsorState>.Instance.GeneratedDriverSponsors = null;
            SerializeExtension.Save(InstantiatedSingleton<SponsorState>.Instance);

            if (OnDriverSponsorChange != null)
            {
                OnDriverSponsorChange();
            }
        }
    }

    /// <summary>
    /// At a new season both secondary contracts end and a SecondarySponsorExpireAction is queued,
    /// while the main contract stays. All three offer caches are dropped so fresh offers get
    /// generated, and no change event is raised.
    /// </summary>
    public void ResetSponsorNewSeason()
    {
        InstantiatedSingleton<SponsorState>.Instance.UpdateSecondarySponsorPilot(null);
        InstantiatedSingleton<SponsorState>.Instance.UpdateSecondarySponsorConstructor(null);
        TurnEventAction.GetInstance<SecondarySponsorExpireAction>("SecondarySponsorExpireAction", 0, null);
        InstantiatedSingleton<SponsorState>.Instance.GeneratedMainSponsor = null;
        InstantiatedSingleton<SponsorState>.Instance.GeneratedConstructorSponsors = null;
        InstantiatedSingleton<SponsorState>.Instance.GeneratedDriverSponsors = null;
        SerializeExtension.Save(InstantiatedSingleton<SponsorState>.Instance);
    }
}
