// A stand-in for the Unity engine's UI (not the engine): a text that holds what it shows.
namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }
}
