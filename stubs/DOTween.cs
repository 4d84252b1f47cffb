// Stand-in for the DOTween tweening library: GamePlay.cs imports its namespace and uses nothing
// from it. A namespace is only seen through a type in it, so it holds the library's main class,
// empty.
namespace DG.Tweening
{
    public static class DOTween
    {
    }
}
