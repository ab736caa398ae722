// Stand-in for DG.Tweening.DOTween (DOTween's static entry point), written from the game's calls.
namespace DG.Tweening
{
    public static class DOTween
    {
        public static Sequence Sequence()
        {
            return new Sequence();
        }
    }
}
