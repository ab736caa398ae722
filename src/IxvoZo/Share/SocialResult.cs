namespace IxvoZo.Share
{
    /// <summary>
    /// What a social call reports to its callback: the outcome, the network, and a description
    /// when the outcome is an error.
    /// </summary>
    public class SocialResult
    {
        public SocialResultID resultID;
        public SocialType type;
        public string errorDescription;
    }
}
