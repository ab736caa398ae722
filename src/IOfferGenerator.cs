/*
 * Base for sponsor offer generators, holding excluded sponsor ids and a running offer counter.
 * GetSponsorOffer passes the counter to the subclass's GenerateOffer and then increments it.
 * Subclasses draw candidates from _GetAvailableSponsors.
 */
using UnityEngine;
using PrineFen.Sponsor;
using System.Collections.Generic;

public abstract class IOfferGenerator<T> where T : ISponsor
{
    protected List<string> _excluded = new List<string>();
    protected int numOffer;

    public IOfferGenerator(List<string> excluded = null)
    {
        // A null argument becomes an empty list. A passed list is kept by reference, so ids a
        // subclass adds to it are also seen by the caller.
        _excluded = excluded ?? new List<string>();
        Reset();
    }

    public void Reset()
    {
        // Counting starts at 1, so the first GenerateOffer after construction or Reset receives
        // numOffer 1.
        numOffer = 1;
    }

    public T GetSponsorOffer(UserState user, SponsorDataConf.SponsorDataConfDifficulty difficulty = SponsorDataConf.SponsorDataConfDifficulty.Easy)
    {
        T sponsor = GenerateOffer(numOffer, user, difficulty);
        numOffer++;
        return sponsor;
    }

    public abstract T GenerateOffer(int numOffer, UserState user, SponsorDataConf.SponsorDataConfDifficulty diff);

    protected List<SponsorItemConf> _GetAvailableSponsors()
    {
        if (_excluded == null || _excluded.Count == 0)
        {
            // With nothing excluded, the configuration's own list is returned rather than a copy,
            // so changing the result changes the configuration.
            return SponsorConfiguration.Instance.sponsors;
        }
        else
        {
            // Otherwise a new list is built that keeps configuration order and leaves out every
            // excluded id.
            List<SponsorItemConf> available = new List<SponsorItemConf>();
            foreach (SponsorItemConf item in SponsorConfiguration.Instance.sponsors)
            {
                if (!_excluded.Contains(item.id))
                {
                    available.Add(item);
                }
            }
            return available;
        }
    }
}
