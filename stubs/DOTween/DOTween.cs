// Stand-in for DOTween (DG.Tweening): tweens interpolated on the frame loop.
namespace DG.Tweening
{
	public static class DOTween
	{
	}
}
