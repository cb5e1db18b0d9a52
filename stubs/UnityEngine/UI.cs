// A stand-in for the Unity engine, not Unity itself: the UI text that HealthDisplay writes.
namespace UnityEngine.UI;

public class Text : Behaviour
{
    public string text;
}
