namespace HangerData
{
    /// <summary>
    /// The way the hangar camera turns; sent with the TriggerMove message.
    /// </summary>
    public enum MoveDirection
    {
        LEFT,
        RIGHT
    }
}
