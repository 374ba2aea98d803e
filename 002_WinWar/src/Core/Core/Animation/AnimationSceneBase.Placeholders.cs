namespace WinWar.Core.Core.Animation
{
    /// <summary>
    /// The script steps U9, U10, U11 and U15, which no scene uses: each goes on to the next step.
    /// </summary>
    internal abstract partial class AnimationSceneBase
    {
        bool sub_231CC()
        {
            return true;
        }

        bool sub_231EC()
        {
            return true;
        }

        bool sub_2322C()
        {
            return true;
        }

        bool sub_232EC()
        {
            return true;
        }
    }
}
