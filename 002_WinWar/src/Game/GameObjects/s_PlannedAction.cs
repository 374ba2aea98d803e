namespace WinWar.Game.GameObjects
{
    /// <summary>
    /// An order kept for an object until it can carry it out.
    /// </summary>
    public class s_PlannedAction
    {
        public s_Object Target;
        public PlannedActionFlagsEnum Flag;
    }
}
