/*
 * Builds one main-sponsor offer: the reward sessions and contract length come from a configuration
 * randomly chosen for the requested difficulty and the team's tier, and the identity comes from a
 * randomly chosen available sponsor item.
 */
using PrineFen.Sponsor;
using System;
using System.Collections.Generic;
using UnityEngine;

public class MainOfferGenerator : IOfferGenerator<PrineFen.Sponsor.MainSponsor>
{
    public MainOfferGenerator(List<string> excluded = null) : base(excluded) { }

    public override PrineFen.Sponsor.MainSponsor GenerateOffer(int numOffer, UserState user, SponsorDataConf.SponsorDataConfDifficulty diff)
    {
        SponsorDataConf sponsorData = IxvoZo.InstantiatedSingleton<SponsorController>.Instance.GetRandomSponsorByDiffAndTier(diff, user.CurrentUser.Team.Tier);

        SponsorRewardSession qualification = new SponsorRewardSession(sponsorData.scQualReward, sponsorData.qualPos);
        SponsorRewardSession race = new SponsorRewardSession(sponsorData.scRaceReward, sponsorData.racePos);
        int turns = sponsorData.duration;

        List<SponsorItemConf> data = _GetAvailableSponsors();

        // The int overload of Random.Range excludes its upper bound, so the index stays within the
        // list.
        int rnd = UnityEngine.Random.Range(0, data.Count);

        SponsorItemConf sponsorSel = data[rnd];
        // The pick goes into _excluded, which this generator instance keeps for its following
        // offers.
        _excluded.Add(sponsorSel.id);

        PrineFen.Sponsor.MainSponsor sponsor = new PrineFen.Sponsor.MainSponsor(sponsorSel.id, sponsorSel.name, sponsorSel.id, sponsorSel.id, turns, qualification, race);

        return sponsor;
    }
}
