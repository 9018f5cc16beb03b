// Stand-in for the Unity player loop: joins the frame loop to the input and GUI stand-ins.
namespace UnityEngine.Hosting
{
    public static partial class Host
    {
        static partial void InputBegin() { HostInput.BeginFrame(); }
        static partial void GuiBegin() { HostGUI.BeginFrame(); }
        static partial void GuiOwner(MonoBehaviour mb) { HostGUI.CurrentOwner = mb.GetType().Name; }
        static partial void GuiEnd() { HostGUI.EndFrame(); }
    }
}
