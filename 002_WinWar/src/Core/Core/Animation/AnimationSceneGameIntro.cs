/*
 * Plays the first-run intro as one fixed script of animation steps, which the base scene runs in
 * order. The script's four parts each open a movie file and show its first frame. The first three
 * parts run the same steps over their movie. The fourth part plays the title movie through to its
 * end.
 */
using WinWar.Core.Animation;

namespace WinWar.Core.Core.Animation
{
    /// <summary>
    /// The intro shown on the first run: the three parts of the intro captions, each over its
    /// movie looping until its captions end (hintro1, ointro1, cave1), then the title movie.
    /// </summary>
    internal class AnimationSceneGameIntro : AnimationSceneBase
    {
        /// <summary>
        /// Movie files are picked by index: 0, 2 and 5 for the three caption parts, and 8 for the
        /// title. The titles font is set up once, before the first part, and serves every later
        /// part. Each file is closed before the next one is selected. U26 runs after each of the
        /// first two parts but not after the third. Ani_Stop ends the script.
        /// </summary>
        private static readonly AnimationData[] V_INTRO_SCENE =
        {
            new AnimationData(AnimprocId.Ani_SelectMovieFile, 0),
            new AnimationData(AnimprocId.Ani_SetupTitlesFont),
            new AnimationData(AnimprocId.Ani_ShowOframe1),
            new AnimationData(AnimprocId.U24),
            new AnimationData(AnimprocId.U25),
            new AnimationData(AnimprocId.Ani_CloseMovieFile),
            new AnimationData(AnimprocId.U26),
            new AnimationData(AnimprocId.Ani_SelectMovieFile, 2),
            new AnimationData(AnimprocId.Ani_ShowOframe1),
            new AnimationData(AnimprocId.U24),
            new AnimationData(AnimprocId.U25),
            new AnimationData(AnimprocId.Ani_CloseMovieFile),
            new AnimationData(AnimprocId.U26),
            new AnimationData(AnimprocId.Ani_SelectMovieFile, 5),
            new AnimationData(AnimprocId.Ani_ShowOframe1),
            new AnimationData(AnimprocId.U24),
            new AnimationData(AnimprocId.U25),
            new AnimationData(AnimprocId.Ani_CloseMovieFile),
            new AnimationData(AnimprocId.Ani_SelectMovieFile, 8),
            new AnimationData(AnimprocId.Ani_ShowOframe1),
            new AnimationData(AnimprocId.Ani_PlayFullFlic),
            new AnimationData(AnimprocId.Ani_CloseMovieFile),
            new AnimationData(AnimprocId.Ani_Stop)
        };

        public AnimationSceneGameIntro(EventProc eventManager) : base(eventManager)
        {
        }

        internal void w_ShowIntro()
        {
            w_ExecDrawProc(V_INTRO_SCENE, true);
        }

        /// <summary>
        /// This scene has no per-level intro animation, so this override does nothing.
        /// </summary>
        protected override void V_LEVEL_INTRO_ANIM_PROC()
        {
        }
    }
}
