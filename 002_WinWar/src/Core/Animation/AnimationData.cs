/*
 * Pairs an animation procedure id with its integer arguments as public fields of a plain data
 * object.
 */
namespace WinWar.Core.Animation
{
    using Core.Animation;

    /// <summary>
    /// Class represents all animation data
    /// </summary>
    class AnimationData
    {
        public AnimprocId ProcId;
        public int[] Args;

        public AnimationData(AnimprocId procId, params int[] args)
        {
            this.ProcId = procId;
            this.Args = args;
        }
    }
}
