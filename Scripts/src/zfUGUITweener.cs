/// <summary>The UI counterpart of zfTransformTweener: moves a UI element between named states.</summary>
public class zfUGUITweener : zfTransformTweener
{
}
