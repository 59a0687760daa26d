/*
 * String constants for the pxw prefix, two expansion keys, the selected-skin key and the default
 * skin name.
 */
namespace garvoVo.Logic.PXW
{
	public class garvoVoPXWConstants {
		public const string Prefix = "pxw";
		public const string Expansion1 = "pxwexp1";
		public const string Expansion2 = "pxwexp2";
		public const string SelectedSkin = "iap_selectedskin";
		public const string DefaultSkin = "com.ixmetia.pxw.default";

		public garvoVoPXWConstants()
		{
		}
	}
}
