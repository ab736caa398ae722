/*
 * Checks that a GenericSponsor made without a duration keeps turnsLeft at int.MaxValue after a
 * turn and never fires its expiry event.
 */
using PrineFen.Sponsor;
using Xunit;

namespace Game.Tests
{
    public class SponsorContractTests
    {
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
