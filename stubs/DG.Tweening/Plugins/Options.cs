// Stand-in for the tween library's plugin options namespace (DG.Tweening.Plugins.Options): story scripts import it, nothing in it is called.
namespace DG.Tweening.Plugins.Options
{
	public struct FloatOptions { public bool snapping; }
}
