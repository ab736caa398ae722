/*
 * Builds a secondary constructor sponsorship offer. It takes the season reward from a random
 * sponsor config that matches the difficulty and the team's tier. It then picks the sponsor item
 * at random from the configured sponsors whose ids are not excluded.
 */
using UnityEngine;
using PrineFen;
using PrineFen.Sponsor;
using System.Collections.Generic;

public class ConstructorOfferGenerator : IOfferGenerator<SecondarySponsorConstructor>
{
    public ConstructorOfferGenerator(List<string> excluded = null) : base(excluded) { }

    public override SecondarySponsorConstructor GenerateOffer(int numOffer, UserState user, SponsorDataConf.SponsorDataConfDifficulty diff)
    {
        SponsorDataConf sponsor = SponsorController.Instance.GetRandomSponsorByDiffAndTier(diff, user.CurrentUser.Team.Tier);
        SponsorRewardSeason cr = new SponsorRewardSeason(sponsor.scConstructorsChampionshipReward, 0, sponsor.constructorsChampionshipPos);

        List<SponsorItemConf> sponsors = _GetAvailableSponsors();
        
        // The integer Random.Range excludes its upper bound, so any index from 0 to Count - 1 can
        // be picked.
        int index = UnityEngine.Random.Range(0, sponsors.Count);
        SponsorItemConf spon = sponsors[index];

        // Because the chosen id is recorded, later offers from this generator skip this sponsor
        // item.
        _excluded.Add(spon.id);

        return new SecondarySponsorConstructor(spon.id, spon.name, spon.id, spon.id, cr);
    }
}
