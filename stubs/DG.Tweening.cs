// Stand-in for the DG.Tweening tween library: an empty namespace, as nothing of it is called.
namespace DG.Tweening
{
}
