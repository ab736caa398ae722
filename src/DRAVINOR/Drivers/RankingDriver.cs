namespace DRAVINOR.Drivers
{
    /// <summary>
    /// The star rating under the name the driver screens use; rank is the driver's talent.
    /// </summary>
    public class RankingDriver : DRAVINOR.Common.StarRating
    {
        public int rank
        {
            set
            {
                Talent = value;
            }
        }
    }
}
