/// <summary>
/// The second name of the singleton base (SoundManager is reached through it).
/// </summary>
public class MonoBehaviourSingleton<T> : zfMonoBehaviourSingleton<T> where T : MonoBehaviourSingleton<T>
{
}
