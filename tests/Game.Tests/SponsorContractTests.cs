using PrineFen.Sponsor;
using Xunit;

namespace Game.Tests
{
    public class SponsorContractTests
    {
        [Fact]
        public void ContractCountsDownAndExpiresAtZero()
        {
            var sponsor = new GenericSponsor("s1", "Sponsor", "icon", "photo", 2);
            int expired = 0;
            sponsor.eventContractExpired += s => expired++;

            Assert.Equal(1, sponsor.DecreaseTurn());
            Assert.Equal(0, expired);
            Assert.Equal(0, sponsor.DecreaseTurn());
            Assert.Equal(0, sponsor.DecreaseTurn());
            Assert.Equal(2, expired);
        }

        [Fact]
        public void OpenEndedContractNeverExpires()
        {
            var sponsor = new GenericSponsor("s2", "Sponsor", "icon", "photo");
            bool expired = false;
            sponsor.eventContractExpired += s => expired = true;

            sponsor.DecreaseTurn();
            Assert.Equal(int.MaxValue, sponsor.turnsLeft);
            Assert.False(expired);
        }
    }
}
