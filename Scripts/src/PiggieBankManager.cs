/*
 * Singleton component exposing one transform tweener, Piggie3D.
 */
using garvoVo.Logic.PXW.Controller;
using garvoVo.Logic.PXW.Model;

public class PiggieBankManager : zfMonoBehaviourSingleton<PiggieBankManager> {

	public zfTransformTweener Piggie3D;

}
