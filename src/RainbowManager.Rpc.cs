using UnityEngine;

public partial class RainbowManager
{
    /// <summary>
    /// Turns the rainbow trail on for this car on every client; Update then scales its emission
    /// with the speed.
    /// </summary>
    [RPC]
    public virtual void enableRainbow()
    {
        this.rainbowPart.emit = true;
    }
}
